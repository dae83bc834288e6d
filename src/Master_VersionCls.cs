/*
 * Serializable version records: a master entry with its own type, version and time, one
 * Slave_VersionCls per slave, and one PLC entry, with every string starting empty.
 */
using System;
using System.Collections.Generic;
using DAL;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    [Serializable()]
    public class Master_VersionCls
    {
        public string type_v = "";
        public string version = "";
        public string time = "";
        public List<Slave_VersionCls> Slave_Version = new List<Slave_VersionCls>();
        public PLC_VersionCls PLC = new PLC_VersionCls();

        /// <summary>
        /// Replaces the initializer's list with slaveCount empty entries; zero or a negative count
        /// leaves it empty.
        /// </summary>
        public Master_VersionCls(int slaveCount)
        {
            Slave_Version = new List<Slave_VersionCls>();
            for (int i = 0; i < slaveCount; i++)
            {
                Slave_Version.Add(new Slave_VersionCls());
            }

        }
    }

    [Serializable()]
    public class Slave_VersionCls
    {
        public string index = "";
        public string type_v = "";
        public string version = "";
        public string boot = "";
        public string time = "";
    }


    [Serializable()]
    public class PLC_VersionCls
    {
        public string version = "";
        public string IP = "";
        public string layer = "";
    }
}

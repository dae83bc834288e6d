/*
 * Wraps file, folder and ini-file access, and turns every backslash-separated path into the
 * platform separator before it touches the disk. An ini read or write loads the whole file into a
 * list of lines and uses FindKey to find the key inside its section by walking the headers.
 * WriteIniFile edits that list in memory and then rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DAL
{
    /// <summary>
    /// 文件、文件夹及ini文件操作
    /// </summary>
    public static class FileHelp
    {
        /// <summary>
        /// 将"\"分隔的路径转成本机的分隔符
        /// </summary>
        public static string LocalPath(string FilePath)
        {
            // For example, "data\set.ini" becomes "data/set.ini" where the separator is '/', and
            // stays unchanged on Windows.
            return FilePath.Replace('\\', Path.DirectorySeparatorChar);
        }

        public static bool FileExist(string FilePath)
        {
            // A null path returns false instead of reaching LocalPath, where Replace would throw.
            return FilePath != null && File.Exists(LocalPath(FilePath));
        }

        /// <summary>
        /// 文件夹是否存在，IsCreate为true时不存在则创建
        /// </summary>
        public static bool DirectoryExist(string DirectoryPath, bool IsCreate)
        {
            string path = LocalPath(DirectoryPath);
            if (Directory.Exists(path)) return true;
            if (IsCreate) Directory.CreateDirectory(path);
            // Returns false only when the folder is missing and IsCreate is false; after creating
            // the folder it returns true without checking again.
            return IsCreate;
        }

        public static void DeleteFile(string FilePath)
        {
            if (FileExist(FilePath)) File.Delete(LocalPath(FilePath));
        }

        /// <summary>
        /// 读取ini文件中的值，没有时返回空字符串
        /// </summary>
        public static string ReadIniFile(string Section, string Key, string FilePath)
        {
            if (!FileExist(FilePath)) return "";
            List<string> lines = new List<string>(File.ReadAllLines(LocalPath(FilePath)));
            int index = FindKey(lines, Section, Key);
            // The value is everything after the first '=', trimmed, so "Port = 5001" gives "5001"
            // and "a=b=c" read with key a gives "b=c".
            return index < 0 ? "" : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// 写入ini文件，没有节或键时添加
        /// </summary>
        public static void WriteIniFile(string Section, string Key, string Value, string FilePath)
        {
            List<string> lines = FileExist(FilePath) ? new List<string>(File.ReadAllLines(LocalPath(FilePath))) : new List<string>();
            int index = FindKey(lines, Section, Key);
            if (index >= 0)
            {
                // The whole line is rewritten as Key=Value, so the original spacing and the key's
                // original casing are lost.
                lines[index] = Key + "=" + Value;
            }
            else
            {
                int sectionIndex = lines.FindIndex(l => l.Trim() == "[" + Section + "]");
                if (sectionIndex < 0)
                {
                    lines.Add("[" + Section + "]");
                    lines.Add(Key + "=" + Value);
                }
                else
                {
                    // A new key goes straight under its section header, ahead of that section's
                    // existing keys.
                    lines.Insert(sectionIndex + 1, Key + "=" + Value);
                }
            }
            File.WriteAllLines(LocalPath(FilePath), lines);
        }

        /// <summary>
        /// 返回节中键所在的行号，找不到为-1
        /// </summary>
        private static int FindKey(List<string> Lines, string Section, string Key)
        {
            bool inSection = false;
            for (int i = 0; i < Lines.Count; i++)
            {
                string line = Lines[i].Trim();
                if (line.StartsWith("["))
                {
                    // Any line starting with '[' starts a new section; the header must match
                    // exactly, including case, while keys match case-insensitively and the first
                    // match wins.
                    inSection = line == "[" + Section + "]";
                }
                else if (inSection && line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim().Equals(Key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}

// Stand-in for 曲线数据.exe, the chart data viewer that SystemCls.OpenChartDataProgram starts with
// the quoted chart data file and the battery index. It draws no chart: it prints what it was asked to show.
using System;

namespace ChartViewer
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("曲线数据 (stand-in): expected a chart data file and a battery index");
                return 1;
            }
            Console.WriteLine("曲线数据 (stand-in): chart file " + args[0] + ", battery " + args[1]);
            return 0;
        }
    }
}

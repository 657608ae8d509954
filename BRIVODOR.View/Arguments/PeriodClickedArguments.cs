/*
 * Event data carrying one period index, set once in the constructor and read back through Index().
 */
using System;

namespace _BRIVODOR.View.Arguments
{
    public class PeriodClickedArguments : EventArgs
    {
        private int periodindex;

        public PeriodClickedArguments(int periodindex)
        {
            this.periodindex = periodindex;
        }

        public int Index()
        {
            return periodindex;
        }
    }
}

/*
 * Event data that carries one period index, fixed when constructed and handed back unchanged by
 * Index().
 */
using System;

namespace _BRIVODOR.View.Arguments
{
    public class PeriodDeletedArguments : EventArgs
    {
        private int periodindex;
        public PeriodDeletedArguments(int periodindex)
        {
            this.periodindex = periodindex;
        }

        public int Index()
        {
            return periodindex;
        }
    }
}

/*
 * Event data that carries one DateTime, fixed when constructed and handed back unchanged by
 * Date().
 */
using System;

namespace _BRIVODOR.View.Arguments
{
    public class DateChangedArguments : EventArgs
    {
        private DateTime currentdate;
        public DateChangedArguments(DateTime currentdate)
        {
            this.currentdate = currentdate;
        }

        public DateTime Date()
        {
            return currentdate;
        }
    }
}

/*
 * Event data carrying one integer percentage, fixed when constructed and read back through the
 * Percent method.
 */
using System;

namespace _BRIVODOR.View.Arguments
{
    public class SliderChangedArguments : EventArgs
    {
        private int percent;

        public SliderChangedArguments(int percent)
        {
            this.percent = percent;
        }

        public int Percent()
        {
            return percent;
        }
    }
}

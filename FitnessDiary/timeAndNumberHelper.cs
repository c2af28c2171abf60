/*
 * Pairs a DateTime, held in the property called name, with a double state.
 */
using System;

namespace FitnessDiary
{
    public class timeAndNumberHelper
    {
        public DateTime name { get; set; }
        public double state { get; set; }
    }
}

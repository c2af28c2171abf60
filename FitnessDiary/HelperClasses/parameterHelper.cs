/*
 * Holds an integer ID and a date together in one object.
 */
using FitnessDiary.DataModel;
using System;

namespace FitnessDiary.HelperClasses
{
    public class parameterHelper
    {
        public int ID { get; set; }
        public DateTime day { get; set; }
    }

}

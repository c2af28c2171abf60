/*
 * Holds bindable fields for a time-based goal, using TimeSpan values for the time and its limits.
 * Setting a property raises no event by itself.
 */
using System;

namespace FitnessDiary
{
    public class timeDataContext : System.ComponentModel.INotifyPropertyChanged
    {
        public string name { get; set; }
        public string description { get; set; }
        public TimeSpan time { get; set; }
        public string note { get; set; }
        public TimeSpan maxTime { get; set; }
        public TimeSpan minTime { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(String propertyName)
        {

            // The property name is passed through unchecked, so a misspelled name fails silently.
            if (PropertyChanged != null) { PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }

        }



    }
}

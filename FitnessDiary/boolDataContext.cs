/*
 * Holds bindable fields for a yes/no goal. The setters raise no event, so callers must call
 * NotifyPropertyChanged themselves.
 */
using System;
using System.ComponentModel;

namespace FitnessDiary
{
    public class boolDataContext:INotifyPropertyChanged
    {
        public string name { get; set; }
        public string description { get; set; }
        public bool completedToday { get; set; }
        public string note { get; set; }
        public double yesCount { get; set; }
        public double noCount { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String propertyName)
        {
            // The call does nothing when no handler is subscribed.
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }
    }
}

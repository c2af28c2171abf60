/*
 * Holds bindable fields for a numeric goal, along with its limits. The auto-properties raise
 * nothing on set, so callers must call NotifyPropertyChanged.
 */
using System;
using System.ComponentModel;

namespace FitnessDiary
{
    public class numberDataContext : INotifyPropertyChanged
    {
        public string name { get; set; }
        public string description { get; set; }
        public double number { get; set; }
        public string note { get; set; }
        public double maxNumber { get; set; }
        public double minNumber { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String propertyName)
        {
            // The event is raised only when a handler is attached.
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }
    }
}

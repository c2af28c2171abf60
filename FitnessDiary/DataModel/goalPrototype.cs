using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace FitnessDiary.DataModel
{
    /// <summary>
    /// Shared base of the per-day entries; each subclass adds one answer field.
    /// </summary>
    [DataContract]
    public class goalPrototype
    {
        // Two variables that are in every goal property class
        [DataMember]
        public String note { get; set; }
        [DataMember]
        public DateTime dayDate { get; set; }
    }


    [DataContract]
    public class boolGoal : goalPrototype
    {
        [DataMember]
        public bool completedToday { get; set; }

        // Constructor
        public boolGoal(DateTime daydate, bool completedtoday)
        {
            // Note starts empty rather than null in every entry kind, so callers can append to it
            // without a null check.
            dayDate = daydate;
            completedToday = completedtoday;
            note = "";
        } 
    }

    // Time: hh:mm representation of time
    [DataContract]
    public class timeGoal : goalPrototype
    {
        [DataMember]
        public TimeSpan time { get; set; }

        //Constructor
        public timeGoal(DateTime daydate, TimeSpan time)
        {
            dayDate = daydate;
            this.time = time;
            this.note = "";
        }
    }

    // Double in our case
    [DataContract]
    public class numberGoal : goalPrototype
    {
        [DataMember]
        public double number { get; set; }
        // Constructor
        public numberGoal(DateTime daydate, double number)
        {
            dayDate = daydate;
            this.number = number;
            this.note = "";
        }
    }

    // Goal is a class that contains all information for its goal
    // Type of goal defines what type of way the answer is store
    // If it's bool then it's simply yes or no, if it's number then it stores
    // a number (ex. 4km, 10 kilograms), if its a time then you store the time in goal
    [DataContract]
    public class Goal
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public String Description { get; set; }
        [DataMember]
        public typeOfGoal Type { get; set; }
        [DataMember]
        public List<boolGoal> boolGoalList { get; set; }
        [DataMember]
        public List<timeGoal> timeGoalList { get; set; }
        [DataMember]
        public List<numberGoal> numberGoalList { get; set; }

        // Constructor based on type
        public Goal(typeOfGoal type)
        {
            Type = type;
            // Only the list matching the type is created; the other two stay null, so using them
            // throws.
            if (type == typeOfGoal.boolGoal)
                boolGoalList = new List<boolGoal>();
            else if (type == typeOfGoal.timeGoal)
                timeGoalList = new List<timeGoal>();
            else if (type == typeOfGoal.numberGoal)
                numberGoalList = new List<numberGoal>();
        }

        // This part is used for parsing goal and extracting 
        // a property by date
        public boolGoal getPropertyByDateBool(DateTime date)
        {
            // Single throws when no entry or more than one entry matches, and DateTime equality
            // compares ticks, so the date must match exactly, time of day included.
            return boolGoalList.Single(x => x.dayDate == date);
        }

        /// <summary>
        /// Same lookup rules as the bool version; needs a numberGoal goal so the list exists.
        /// </summary>
        public numberGoal getPropertyByDateNumber(DateTime date)
        {
            return numberGoalList.Single(x => x.dayDate == date);
        }

        /// <summary>
        /// Same lookup rules as the bool version; needs a timeGoal goal so the list exists.
        /// </summary>
        public timeGoal getPropertyByDateTime(DateTime date)
        {
            return timeGoalList.Single(x => x.dayDate == date);
        }
    }

}

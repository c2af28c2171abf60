/*
 * Tests the per-day entries of goals of each type: looking up a day returns the stored entry so
 * writes change only that day, a day without an entry throws, and a JSON round trip keeps every
 * field. Each helper builds a fresh goal with Monday and Wednesday entries, so tests share no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using FitnessDiary.DataModel;
using Xunit;

namespace FitnessDiary.Tests
{
    public class GoalTests
    {
        /// <summary>
        /// Entries exist only for Monday and Wednesday; Tuesday falls between them, which makes it
        /// the missing-day case.
        /// </summary>
        static readonly DateTime Monday = new DateTime(2026, 3, 2);
        static readonly DateTime Tuesday = new DateTime(2026, 3, 3);
        static readonly DateTime Wednesday = new DateTime(2026, 3, 4);

        // Goals as DataSource.compileWeekDays builds them: one entry per planned day.
        static Goal BoolGoal()
        {
            var goal = new Goal(typeOfGoal.boolGoal) { ID = 0, Name = "Stretch", Description = "every morning" };
            goal.boolGoalList.Add(new boolGoal(Monday, false));
            goal.boolGoalList.Add(new boolGoal(Wednesday, false));
            return goal;
        }

        static Goal NumberGoal()
        {
            var goal = new Goal(typeOfGoal.numberGoal) { ID = 1, Name = "Run", Description = "km" };
            goal.numberGoalList.Add(new numberGoal(Monday, 0.0));
            goal.numberGoalList.Add(new numberGoal(Wednesday, 0.0));
            return goal;
        }

        static Goal TimeGoal()
        {
            var goal = new Goal(typeOfGoal.timeGoal) { ID = 2, Name = "Swim", Description = "No description" };
            goal.timeGoalList.Add(new timeGoal(Monday, TimeSpan.Zero));
            goal.timeGoalList.Add(new timeGoal(Wednesday, TimeSpan.Zero));
            return goal;
        }

        [Fact]
        public void RecordingADayChangesOnlyThatDaysEntry()
        {
            var yesNo = BoolGoal();
            // The assertions read the list directly, so they pass only if the lookup returns the
            // stored entry itself and the write lands in the list.
            yesNo.getPropertyByDateBool(Wednesday).completedToday = true;
            yesNo.getPropertyByDateBool(Wednesday).note = "done";
            Assert.True(yesNo.boolGoalList[1].completedToday);
            Assert.Equal("done", yesNo.boolGoalList[1].note);
            Assert.False(yesNo.boolGoalList[0].completedToday);
            Assert.Equal("", yesNo.boolGoalList[0].note);

            var number = NumberGoal();
            number.getPropertyByDateNumber(Monday).number = 5.5;
            // The selected values are compared in list order, so Monday's 5.5 must come first and
            // Wednesday must stay at 0.0.
            Assert.Equal(new[] { 5.5, 0.0 }, number.numberGoalList.Select(x => x.number));

            var time = TimeGoal();
            // This is 1 hour, 30 minutes and 250 milliseconds, a value with a sub-second part.
            time.getPropertyByDateTime(Wednesday).time = new TimeSpan(0, 1, 30, 0, 250);
            Assert.Equal(new[] { TimeSpan.Zero, new TimeSpan(0, 1, 30, 0, 250) }, time.timeGoalList.Select(x => x.time));
        }

        [Fact]
        public void ADayTheGoalDoesNotHaveThrows()
        {
            // Each call builds a new goal, so the three checks cannot affect one another.
            Assert.Throws<InvalidOperationException>(() => BoolGoal().getPropertyByDateBool(Tuesday));
            Assert.Throws<InvalidOperationException>(() => NumberGoal().getPropertyByDateNumber(Tuesday));
            Assert.Throws<InvalidOperationException>(() => TimeGoal().getPropertyByDateTime(Tuesday));
        }

        [Fact]
        public void GoalsWrittenAsDefaultJsonReadBackUnchanged()
        {
            var goals = new ObservableCollection<Goal> { BoolGoal(), NumberGoal(), TimeGoal() };
            goals[0].getPropertyByDateBool(Monday).completedToday = true;
            goals[0].getPropertyByDateBool(Monday).note = "felt good";
            goals[1].getPropertyByDateNumber(Wednesday).number = 10.25;
            // The 9 milliseconds check that the round trip keeps sub-second precision.
            goals[2].getPropertyByDateTime(Monday).time = new TimeSpan(0, 0, 42, 7, 9);

            // as DataSource.saveGoalDataAsync and getGoalDataAsync do
            var serializer = new DataContractJsonSerializer(typeof(ObservableCollection<Goal>));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, goals);
            // WriteObject leaves the position at the end of the stream; without this reset
            // ReadObject would start reading at the end.
            stream.Position = 0;
            var read = (ObservableCollection<Goal>)serializer.ReadObject(stream);

            Assert.Equal(3, read.Count);
            // each goal keeps the type it was made with
            Assert.Equal(new[] { typeOfGoal.boolGoal, typeOfGoal.numberGoal, typeOfGoal.timeGoal }, read.Select(x => x.Type));
            // The goals are compared pairwise by index, so this relies on the read collection
            // keeping the written order.
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(goals[i].ID, read[i].ID);
                Assert.Equal(goals[i].Name, read[i].Name);
                Assert.Equal(goals[i].Description, read[i].Description);
                Assert.Equal(goals[i].Type, read[i].Type);
            }
            // Days turns each entry into a tuple of date, note and value, so both lists are
            // compared by these fields rather than by the entry objects.
            Assert.Equal(Days(goals[0].boolGoalList, x => x.completedToday), Days(read[0].boolGoalList, x => x.completedToday));
            Assert.Equal(Days(goals[1].numberGoalList, x => x.number), Days(read[1].numberGoalList, x => x.number));
            Assert.Equal(Days(goals[2].timeGoalList, x => x.time), Days(read[2].timeGoalList, x => x.time));
            // a read goal is recorded through the same lookup as before
            Assert.True(read[0].getPropertyByDateBool(Monday).completedToday);
        }

        /// <summary>
        /// The goalPrototype constraint supplies dayDate and note, and the selector adds the field
        /// that belongs to the goal's type.
        /// </summary>
        static List<(DateTime, string, object)> Days<T>(List<T> entries, Func<T, object> value) where T : goalPrototype
        {
            return entries.Select(x => (x.dayDate, x.note, value(x))).ToList();
        }
    }
}

/*
 * Declares an enumeration with three members: boolGoal, timeGoal and numberGoal.
 */
namespace FitnessDiary.DataModel
{
    public enum typeOfGoal { boolGoal, timeGoal, numberGoal }
}

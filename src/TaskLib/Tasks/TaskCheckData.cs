/*
 * Holds a data name, an expected value and a ComPareType code, which is EQUAL unless set.
 */
namespace TaskLib.Tasks
{
    internal class TaskCheckData
    {
        internal string dataName;
        internal string dataValue;
        internal string compareType = ComPareType.EQUAL;
    }
}

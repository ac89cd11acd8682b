/*
 * Gives data to save; Task returns its type and conditions.
 */
namespace TaskLib
{
    public interface ISaveAble
    {
        object getSaveData();
    }
}

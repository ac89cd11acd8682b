/// <summary>
/// Six dice kinds, numbered 0 through 5 in declaration order.
/// </summary>
public enum DiceType{
    绿剑 = 0,
    钻石,
    紫剑,
    熊爪,
    红心,
    金币
}

/// <summary>
/// Only declares OnContinue, a callback type taking no arguments and returning nothing.
/// </summary>
public static class ConnectivityHelper
{
    public delegate void OnContinue();
}

/// <summary>
/// A pop-up that hands a value back with the pressed button.
/// </summary>
public interface IPopupInterchangeable
{
    MessageBox.PopupClosedWithArgs CallbackWithArgs { get; set; }
}

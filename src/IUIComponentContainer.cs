/// <summary>
/// Takes a component of type T, which must derive from UIComponent&lt;T&gt;.
/// </summary>
public interface IUIComponentContainer
{
    void SetTheUIComponent<T>(T Comp) where T : UIComponent<T>;
}

/// <summary>
/// Implemented by objects that react to a click.
/// </summary>
public interface IClickable
{
    void OnClick();
}

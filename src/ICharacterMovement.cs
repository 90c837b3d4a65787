/// <summary>
/// Contract for a movement update driven through Tick.
/// </summary>
public interface ICharacterMovement
{
    void Tick();
}

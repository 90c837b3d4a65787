/// <summary>
/// CanDrop tests whether a draggable is accepted; OnDrop handles it and returns a bool.
/// </summary>
public interface IDropTarget
{
    bool CanDrop(IDraggable draggable);
    bool OnDrop(IDraggable draggable);
}

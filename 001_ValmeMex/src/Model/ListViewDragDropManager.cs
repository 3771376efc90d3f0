namespace ValmeMex.Model
{
    /// <summary>
    /// Declared for MainWindow's dragMgr field; cabinet reordering runs through the Image and Label
    /// mouse handlers and DeviceInCabinetPackage.MoveToNewPos.
    /// </summary>
    public class ListViewDragDropManager<T>
    {
    }
}

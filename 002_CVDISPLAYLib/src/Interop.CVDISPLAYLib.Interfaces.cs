namespace CVDISPLAYLib
{
    /// <summary>
    /// Event side of the display control, as its event provider and coclass expose it.
    /// </summary>
    public interface _DCVdisplayEvents_Event
    {
    }

    /// <summary>
    /// The display control's coclass interface: its dispatch interface and its events.
    /// </summary>
    public interface CVdisplay : _DCVdisplay, _DCVdisplayEvents_Event
    {
    }
}

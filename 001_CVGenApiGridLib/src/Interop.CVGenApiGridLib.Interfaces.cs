namespace CVGenApiGridLib {
    
    /// <summary>
    /// Event side of the grid control, as its event provider and coclass expose it.
    /// </summary>
    public interface _DCVGenApiGridEvents_Event {
    }
    
    /// <summary>
    /// The grid control's coclass interface: its dispatch interface and its events.
    /// </summary>
    public interface CVGenApiGrid : _DCVGenApiGrid, _DCVGenApiGridEvents_Event {
    }
}

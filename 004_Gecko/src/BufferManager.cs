namespace Gecko
{
    /// <summary>
    /// Recording ring-buffer manager named by the camera setup panels (CameraSetupBase.m_BufferManager);
    /// the panels hold the reference only, so it has no members yet.
    /// </summary>
    public class BufferManager
    {
    }
}

using Gecko.RawImages;

namespace Gecko.PublicInterfaces
{
    /// <summary>
    /// What an encoder plug-in tells the recorder about itself.
    /// </summary>
    public struct CodecInformation
    {
        public string CodecName;
        public string CodecShortDescription;
    }

    /// <summary>
    /// An encoder that the recorder loads from an assembly in its Plugins folder. Each call returns
    /// 0 on success.
    /// </summary>
    public interface IEncoderCodec
    {
        int Init();
        int Destroy();
        int Start(string outputFileName, RAWFRAME exampleImage);
        int AddFrame(RAWFRAME newFrame);
        int Stop();
        CodecInformation GetCodecInformation();
    }
}

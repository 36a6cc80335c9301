/*
 * Loads an encoder codec from an external DLL at run time and forwards each IEncoderCodec call to
 * it. The constructor loads the assembly and picks its first type assignable to IEncoderCodec. It
 * then adds the DLL's folder to the process PATH and creates an instance of that type. Each
 * forwarded int-returning call gives -1 when no codec instance exists. It gives -2 when the codec
 * throws, after logging the exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Gecko.PublicInterfaces;
using Gecko.RawImages;
namespace Gecko.Codecs
{
  public class CustomerCodecDllWrapper : IEncoderCodec
  {
    private readonly IEncoderCodec _encoderCodec;
    public string LoadedDll { get; private set; }
    /// <summary>
    /// Throws on a null path. Load and creation failures are logged as warnings and then rethrown.
    /// If the DLL has no type assignable to IEncoderCodec, DllNotFoundException is thrown.
    /// </summary>
    public CustomerCodecDllWrapper(string dllPath)
    {
      if (dllPath == null)
        throw new ArgumentNullException("CustomerCodecDllWrapper constructor, dllPath");
      Type[] types;
      try
      { 
        var customEncoder = Assembly.LoadFrom(dllPath);
        types = customEncoder.GetTypes();
      }
      catch (Exception ex)
      {
        //Unable to load this dll!
        EventLogger.LogMsg("Unable to load encoder dll: " + ex.GetType() + " ;" + ex.Message, EventLogger.EVENTTYPE.WARN);
        throw;
      }
      if (types == null)//If the dll failed to be found.
        return;
      // Only the first matching type in the assembly's type list is used; any others are ignored.
      var customType = types.FirstOrDefault(type => typeof(IEncoderCodec).IsAssignableFrom(type));
      if (customType == null)
        throw new DllNotFoundException("This dll does not have a public class which implements the IEncoderCodec interface");

      //Setup the path so we can find all the dependencies
      var customCodecPath = Path.GetDirectoryName(dllPath);
      // Appends the DLL's directory so that dependencies placed beside it can be found. Each new
      // wrapper appends the directory again.
      Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH") + ";" + customCodecPath);

      try
      {
        EventLogger.LogMsg("About to create user type: " + customType, EventLogger.EVENTTYPE.INFO);
        // LoadedDll is set only after creation succeeds, so it names a DLL whose codec was
        // actually created.
        _encoderCodec = Activator.CreateInstance(customType) as IEncoderCodec;
        LoadedDll = dllPath;
      }
      catch (Exception ex)
      {
        EventLogger.LogMsg("Failed to create custom Encoder type: " + ex.Message, EventLogger.EVENTTYPE.WARN);
        throw;
      }
    }

    #region Implementation of IEncoderCodec

    public int Init()
    {
      if (_encoderCodec == null)
        return -1;
      // Starts at -2 so that a call which throws before assigning ret reports -2 rather than the
      // codec's own result.
      int ret = -2;
      try
      {
        ret = _encoderCodec.Init();
      }
      catch (Exception ex)
      {
        EventLogger.LogMsg("Custom codec failed to initialise: " + ex.GetType() + " ,"+ex.Message, EventLogger.EVENTTYPE.ERROR);
      }
      return ret;
    }

    public int Destroy()
    {
      if (_encoderCodec == null)
        return -1;
      int ret = -2;
      try
      {
        ret = _encoderCodec.Destroy();
      }
      catch (Exception ex)
      {
        EventLogger.LogMsg("Custom codec failed to destroy itself: " + ex.GetType() + " ," + ex.Message, EventLogger.EVENTTYPE.ERROR);
      }
      return ret;
    }

    public int Start(string outputFileName, RAWFRAME exampleImage)
    {
      if (_encoderCodec == null)
        return -1;
      int ret = -2;
      try
      {
        ret = _encoderCodec.Start(outputFileName, exampleImage);
      }
      catch (Exception ex)
      {
        EventLogger.LogMsg("Custom codec failed to start: " + ex.GetType() + " ," + ex.Message, EventLogger.EVENTTYPE.ERROR);
      }
      return ret;
    }

    public int AddFrame(RAWFRAME newFrame)
    {
      if (_encoderCodec == null)
        return -1;
      int ret = -2;
      try
      {
        ret = _encoderCodec.AddFrame(newFrame);
      }
      catch (Exception ex)
      {
        EventLogger.LogMsg("Custom codec failed to add a frame: " + ex.GetType() + " ," + ex.Message, EventLogger.EVENTTYPE.ERROR);
      }
      return ret;
    }

    public int Stop()
    {
      if (_encoderCodec == null)
        return -1;
      int ret = -2;
      try
      {
        ret = _encoderCodec.Stop();
      }
      catch (Exception ex)
      {
        EventLogger.LogMsg("Custom codec failed to stop: " + ex.GetType() + " ," + ex.Message, EventLogger.EVENTTYPE.ERROR);
      }
      return ret;
    }

    /// <summary>
    /// Returns the default CodecInformation when no codec instance exists. Unlike the other
    /// members, it does not catch exceptions thrown by the codec.
    /// </summary>
    public CodecInformation GetCodecInformation()
    {
      var retInfo = default(CodecInformation);
      if (_encoderCodec != null)
        retInfo = _encoderCodec.GetCodecInformation();
      return retInfo;
    }

    #endregion
  }
}

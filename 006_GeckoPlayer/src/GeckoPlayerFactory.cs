using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GeckoPlayer.Transcoding;

namespace GeckoPlayer
{
    /// <summary>
    /// Encapsulates the logic for constructing various Geckoplayer components
    /// </summary>
    class GeckoPlayerFactory
    {
        /// <summary>
        /// Returns true if the application supports this extension
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public bool FileExtensionSupported(string fileExtension)
        {
            // Matching is case-sensitive. ".MJPG" is rejected and ".mjpeg" is not listed, although
            // DecoderFactory accepts it.
            if (fileExtension == ".mjpg")
                return true;

            if (fileExtension == ".mraw")
                return true;

            //mjpeg is untested !

            return false;
        }

        /// <summary>
        /// Returns an instance of a decoder based on the extension. A decoder
        /// will then be able to decode a file in this format and read it frame by
        /// frame, as a stream.
        /// </summary>
        /// <param name="inputFile"></param>
        /// <returns></returns>
        public IFormatPlayback DecoderFactory(string inputFile)
        {
            var fileExtension = Path.GetExtension(inputFile);

            // Each decoder gets only its file path here; opening and reading the file happen
            // later.
            IFormatPlayback device;

            switch (fileExtension)
            {
                case ".mjpg":
                case ".mjpeg":
                    device = new MJPEGPlayback();
                    break;

                case ".mraw":
                    device = new MRAWPlayback();
                    break;

                default:
                    // The result is null for an extension it does not know, so callers must check
                    // for null.
                    return null;
            }

            device.FileToLoad = inputFile;

            return device;
        }

        /// <summary>
        /// Returns an instance of an IFormatPlayback 
        /// </summary>
        /// <param name="inputFiles"></param>
        /// <returns></returns>
        public IFormatPlayback[] MultipleDecoderFactory(string[] inputFiles)
        {
            // Entries for extensions it does not know come back as null, in the same positions as
            // the input.
            return inputFiles.Select(inputFile => DecoderFactory(inputFile)).ToList().ToArray();
        }

        /// <summary>
        /// Removes all files that do not exist, are wrong extension type or are unreadable.
        /// </summary>
        /// <param name="inputFileList"></param>
        public void CheckInputFileList(List<string> inputFileList, int limitOutputListSize, out List<string> validFileList)
        {
            validFileList = new List<string>();

            // An exception from an item only skips that item; the rest of the list is still
            // checked.
            foreach (var listItem in inputFileList)
            {
                try
                {
                    if (FileExtensionSupported(Path.GetExtension(listItem)) && File.Exists(listItem))
                    {
                        validFileList.Add(listItem);
                    }
                    //We don't support viewing more than four files at a time, but if we are supporting encoding, our
                    //limitOutputListSize could be higher
                    if (validFileList.Count >= limitOutputListSize && limitOutputListSize > 0)
                        return;
                }
                catch (Exception)
                {
                    //ignored
                }
            }
        }

        /// <summary>
        /// Return an object that can perform transcoding on an Image source to the file given
        /// as a string
        /// </summary>
        /// <param name="outputFilename"></param>
        /// <exception cref="NotSupportedException">
        /// If the file extension type is .mraw ... we currently do not support exporting
        /// in mraw, this causes enormous false colour errors and is unacceptable. Sorry.
        /// </exception>
        /// <returns></returns>
        public ITranscoder TranscoderFactory(string outputFilename)
        {
            ITranscoder transcoding;
            // The match is case-sensitive, so ".BMP" and ".AVI" throw NotSupportedException.
            switch (Path.GetExtension(outputFilename))
            {
                case ".bmp":
                    transcoding = new BitmapExport();
                    break;
                case ".avi":
                    transcoding = new AviExport();
                    break;
                default:
                    throw new NotSupportedException("This version of GeckoPlayer does not support exporting to files with " + Path.GetExtension(outputFilename) +
                                                      " extension");
            }

            // Set here so that every transcoder returned already knows its output name.
            transcoding.SetBaseOutputFilename(outputFilename);

            return transcoding;
        }
    }
}

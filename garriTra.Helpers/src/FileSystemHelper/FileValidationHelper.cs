/*
 * Checks whether files parse as XML, as compressed strings, or as valid PowerPoint Open XML
 * packages, turning any exception into false.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using garriTra.Helpers.TextHelper;

namespace garriTra.Helpers.FileSystemHelper
{
    public static class FileValidationHelper
    {
        public static bool ValidXml(string xmlFilePath)
        {
            try
            {
                // Setting XmlResolver to null stops the loader from fetching external DTDs or
                // entities.
                var xmlDocument = new XmlDocument { XmlResolver = null };
                xmlDocument.LoadXml(File.ReadAllText(xmlFilePath));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool ValidCompressString(string filePath)
        {
            try
            {
                // Any exception from reading the compressed file, including a missing file, counts
                // as invalid.
                CompressorHelper.ReadCompressedStringFromFile(filePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool ValidPowerPointFile(string filePath)
        {
            try
            {
                // The package is opened read-only, so validation never changes the file.
                using (var document = PresentationDocument.Open(filePath, false))
                {
                    var openXmlValidator = new OpenXmlValidator();
                    var errorInfos = openXmlValidator.Validate(document);
                    // Validation failures and files that cannot be opened both give false.
                    return !errorInfos.Any();
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

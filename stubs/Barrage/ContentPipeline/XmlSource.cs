// Stand-in for the engine's XML content type: the text of an .xml file under Content/.
namespace Barrage.ContentPipeline
{
    public class XmlSource
    {
        public XmlSource(string xmlCode)
        {
            XmlCode = xmlCode;
        }

        public string XmlCode { get; private set; }
    }
}

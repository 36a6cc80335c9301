using System.Windows.Forms;

namespace Gecko
{
    public partial class Form1
    {
        /// <summary>
        /// Base of the camera setup panels that FormSystemSetup hosts in its flow panel; CameraSetupBase
        /// adds the owner form and the sort priority kept in Tag.
        /// </summary>
        public class CameraSetupCustomControlBase : UserControl
        {
            public CameraSetupCustomControlBase()
            {
                Margin = new Padding(3);
            }
        }
    }
}

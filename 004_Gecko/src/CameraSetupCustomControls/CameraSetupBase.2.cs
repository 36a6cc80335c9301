/*
 * Shared base for the camera setup panels. It keeps a reference to the owning window and uses Tag
 * to hold the panel's sort priority.
 */
using System.Windows.Forms;
using Gecko;
using Gecko.Properties;
using BufferManager = Gecko.BufferManager;

namespace Gecko.CameraSetupCustomControls
{
    public partial class CameraSetupBase : Form1.CameraSetupCustomControlBase
    {
        protected BufferManager m_BufferManager;

        private Form1 m_ownerForm1;
        protected Form1 OwnerForm1
        {
            set
            {
                m_ownerForm1 = value;
            }
            get
            {
                return m_ownerForm1;
            }
        }
        

        public CameraSetupBase()
        {
        }

        public CameraSetupBase(Form1 ownerForm1, int sortPriority)
        {
            // Subscribes the virtual handler below, which does nothing here, to the owner's
            // camera-available notifications.
            ownerForm1.cameraAvailable += OwnerForm1OnCameraAvailable;
            OwnerForm1 = ownerForm1;
            Tag = sortPriority;
        }

        virtual protected void OwnerForm1OnCameraAvailable(bool available)
        {
          
        }

        public void Enabled(bool media_available)
        {
            // Enables or disables the parent container, so its other controls change too; the
            // control must already have a parent.
            Parent.Enabled = media_available;

        }
    }
}

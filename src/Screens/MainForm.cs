/*
 * Main window holding a page list, a toolbar list box, toolbar buttons, file dialogs and a caption
 * item; it maximizes itself when the current configuration asks for fullscreen.
 */
using System.Windows.Forms;
using System.Drawing;
using App;

namespace Screens
{
    public partial class MainForm : Form
    {
        private Rectangle lastBounds = Rectangle.Empty;
        private ToolbarButton settingsButton;
        private ToolbarButton closeButton;
        private ToolbarButton toolbarButton3;
        private ToolbarButton toolbarButton4;
        private ToolbarButton toolbarButton5;
        private ToolbarButton toolbarButton6;
        private ToolbarButton toolbarButton7;
        private System.ComponentModel.IContainer components;
        private PageList pages;
        private SmoothListbox toolbar;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;
        private ListItem caption;

        public MainForm()
        {
            // WindowState is set before InitializeComponent here, whereas SettingsForm sets it
            // afterwards.
            if (AppConfig.Current.Fullscreen)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

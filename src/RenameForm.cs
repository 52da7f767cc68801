using System;
using System.Windows.Forms;

namespace LANNOLOR.Chart.TSPlot
{
    /// <summary>
    /// Dialog for entering a new title of a TSPlotPage.
    /// </summary>
    public partial class RenameForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenameForm"/> class.
        /// </summary>
        public RenameForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the page title shown in the text box.
        /// </summary>
        /// <value>The page title.</value>
        public string PageTitle
        {
            get { return textTitle.Text; }
            set { textTitle.Text = value; }
        }
    }
}

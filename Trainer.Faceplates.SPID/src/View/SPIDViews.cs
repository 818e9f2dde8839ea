/*
 * Holds the code-behind for twelve WPF user controls of the SPID faceplate: home, limits, trends,
 * main and properties views, several of them with _PSP, _UDIS or _UPN variants. Each class here
 * only declares a constructor that calls InitializeComponent, so layout, bindings and behaviour
 * sit in the other part of each partial class. The properties view lives in a nested Properties
 * namespace.
 */
using System.Windows;

namespace Trainer.Faceplates.SPID.View
{
    public partial class SPIDHomeView : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDHomeView()
        {
            // InitializeComponent loads this control's markup and connects its named elements; any
            // code added to this constructor that uses those elements must come after this call,
            // or they are still null.
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDHomeView_PSP : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDHomeView_PSP()
        {
            // Each variant is a separate class with its own markup, so each constructor needs its
            // own call; the variants share nothing through this base type.
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDHomeView_UDIS : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDHomeView_UDIS()
        {
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDHomeView_UPN : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDHomeView_UPN()
        {
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDLimitsView : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDLimitsView()
        {
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDLimitsView_UPN : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDLimitsView_UPN()
        {
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDTrendsView : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDTrendsView()
        {
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDView : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDView()
        {
            // A change to this constructor is not inherited by the _PSP, _UDIS or _UPN versions
            // and must be made in each of them.
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDView_PSP : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDView_PSP()
        {
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDView_UDIS : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDView_UDIS()
        {
            InitializeComponent();
        }

        #endregion
    }

    public partial class SPIDView_UPN : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDView_UPN()
        {
            InitializeComponent();
        }

        #endregion
    }
}

namespace Trainer.Faceplates.SPID.View.Properties
{
    public partial class SPIDPropertiesView : System.Windows.Controls.UserControl
    {
        #region Constructors

        /// <summary>CTor.</summary>
        public SPIDPropertiesView()
        {
            // Because this class is in the Properties namespace, the x:Class in its markup must
            // give this full namespace or the two parts will not join.
            InitializeComponent();
        }

        #endregion
    }
}

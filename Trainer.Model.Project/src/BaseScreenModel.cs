/*
 * Describes one screen as a form name, a group indicator and a list of child screens, so screens
 * form a tree through NavigationalHierarchy. XmlInclude lets the XML serializer write
 * TopScreenModel objects where BaseScreenModel is declared.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Trainer.GroupIndicator;

namespace Trainer.Model.Project
{
    [Serializable]
    [XmlInclude(typeof(TopScreenModel))]
    public class BaseScreenModel
    {
        #region Properties
        public string FormName { get; set; }
        public GroupIndicatorModel GroupIndicator { get; set; }
        public List<BaseScreenModel> NavigationalHierarchy { get; set; }
        #endregion

        #region Constructor

        public BaseScreenModel()
        {
            GroupIndicator = new GroupIndicatorModel();
            NavigationalHierarchy = new List<BaseScreenModel>();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Creates an empty child screen, appends it to this screen's children and returns it so
        /// the caller can fill it in.
        /// </summary>
        public BaseScreenModel AddScreen()
        {
            var screen = new BaseScreenModel();
            NavigationalHierarchy.Add(screen);
            return screen;
        }

        /// <summary>
        /// The class does not override Equals, so this matches by reference. It removes only the
        /// first match and does nothing if the screen is absent.
        /// </summary>
        public void Remove(BaseScreenModel screen)
        {
            NavigationalHierarchy.Remove(screen);
        }

        #endregion

    }
}

/*
 * A top-level screen placed at a Row and Column cell of the project's top-screen grid.
 */
using System;

namespace Trainer.Model.Project
{
    [Serializable]
    public sealed class TopScreenModel : BaseScreenModel
    {
        #region Properties

        public int Row { get; set; }
        public int Column { get; set; }
        #endregion
    }
}

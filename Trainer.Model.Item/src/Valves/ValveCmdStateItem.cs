/*
 * Describes a valve item with three tag bindings (MV, Mode and RMode), four command colors and
 * five mode descriptors, each tagged with spreadsheet column attributes. The protected constructor
 * fills in default colors and mode descriptors. CopyTo moves all of them into another
 * ValveCmdStateItem before the base class copy runs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Trainer.Faceplates.Base;
using System.Windows.Media;
using Trainer.CustomAttributes;

namespace Trainer.Model.Item.Valves
{
    [Serializable]
    [NoBaseAbstract]
    public abstract class ValveCmdStateItem : ValveStateItem
    {

        [TagAttribute]
        [XLSheetColumn(21, Header = "Привязка MV")]
        public string MVSource { get; set; }

        [XLSheetColumn(22, Header = "OpenCommandColor")]
        public Color OpenCommandColor { get; set; }

        [XLSheetColumn(23, Header = "CloseCommandColor")]
        public Color CloseCommandColor { get; set; }

        [XLSheetColumn(24, Header = "StopCommandColor")]
        public Color StopCommandColor { get; set; }

        [XLSheetColumn(25, Header = "DetachCommandColor")]
        public Color DetachCommandColor { get; set; }

        [TagAttribute]
        [XLSheetColumn(26, Header = "Привязка Mode")]
        public string ModeSource { get; set; }

        /// <summary>
        /// The second arguments of these range attributes run 27, 30, 34, 37 and 40, three apart.
        /// Column 33, between the AUTO and RemoteMode ranges, is taken by RModeSource.
        /// </summary>
        [XLSheetColumnsRange(2, 27, Header = "MAN")]
        public TextDiscreteState MANMode { get; set; }

        [XLSheetColumnsRange(3, 30, Header = "AUTO")]
        public TextDiscreteState AUTOMode { get; set; }

        [TagAttribute]
        [XLSheetColumn(33, Header = "Привязка RMode")]
        public string RModeSource { get; set; }

        [XLSheetColumnsRange(4, 34, Header = "RemoteMode")]
        public TextDiscreteState RemoteMode { get; set; }

        [XLSheetColumnsRange(5, 37, Header = "LocalMode")]
        public TextDiscreteState LocalMode { get; set; }
        [XLSheetColumnsRange(6, 40, Header = "DetachMode")]
        public TextDiscreteState DetachMode { get; set; }
        /// <summary>
        /// Mode codes repeat across groups: MAN and Remote both use 0, AUTO and Local both use 1,
        /// and Detach uses 3. All five descriptors start enabled.
        /// </summary>
        protected ValveCmdStateItem()
        {
            OpenCommandColor = Colors.Green;
            CloseCommandColor = Colors.Black;
            StopCommandColor = Colors.Gray;
            DetachCommandColor = Colors.LightGray;

            MANMode = new TextDiscreteState() { IsEnabled = true, Text = "Ручной", Code = 0 };
            AUTOMode = new TextDiscreteState() { IsEnabled = true, Text = "Авт.(ПИД)", Code = 1 };
            RemoteMode = new TextDiscreteState() { IsEnabled = true, Text = "Дист", Code = 0 };
            LocalMode = new TextDiscreteState() { IsEnabled = true, Text = "Местный", Code = 1 };
            DetachMode = new TextDiscreteState() { IsEnabled = true, Text = "Откл. из техпроц", Code = 3 };
        }

        /// <summary>
        /// Fields of this class are copied only when the target is also a ValveCmdStateItem; any
        /// other target gets just the base class copy. Mode descriptors go through Copy() instead
        /// of sharing references, so each must be non-null, as the constructor leaves them.
        /// </summary>
        public override void CopyTo(ModelFormItem item)
        {
            if (item is ValveCmdStateItem v)
            {
                v.MVSource = MVSource;

                v.OpenCommandColor = OpenCommandColor;
                v.CloseCommandColor = CloseCommandColor;
                v.StopCommandColor = StopCommandColor;
                v.DetachCommandColor = DetachCommandColor;

                v.ModeSource = ModeSource;
                
                v.MANMode = MANMode.Copy();
                v.AUTOMode = AUTOMode.Copy();
                v.RModeSource = RModeSource;
                v.RemoteMode = RemoteMode.Copy();
                v.LocalMode = LocalMode.Copy();
                v.DetachMode = DetachMode.Copy();
            }
            base.CopyTo(item);
        }
    }
}

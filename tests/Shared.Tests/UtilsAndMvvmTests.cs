/*
 * Tests CommonUtil.AreClose on boxed read values, the DoubleUtil tolerance, the TypeCode to Type
 * mapping, change notification in ViewModelBase, both ViewCommand forms and the single Reset
 * raised by RangeObservableCollection.AddRange.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Shared.MvvmHelpers;
using Shared.Util;
using Shared.Utils;

namespace Shared.Tests
{
    public class UtilsAndMvvmTests
    {
        [Fact]
        public void AreClose_ComparesReadValues()
        {
            // Null matches only null; numbers compare by value across int and double within a
            // tolerance loose enough for 0.1 + 0.2 against 0.3 but too tight for 3 against 3.001;
            // a string never matches a number, and booleans compare by value.
            Assert.True(CommonUtil.AreClose(null, null));
            Assert.False(CommonUtil.AreClose(null, 0));
            Assert.False(CommonUtil.AreClose(0.0, null));
            Assert.True(CommonUtil.AreClose(0.1 + 0.2, 0.3));
            Assert.True(CommonUtil.AreClose(3, 3.0));
            Assert.False(CommonUtil.AreClose(3, 3.001));
            Assert.True(CommonUtil.AreClose("a", "a"));
            Assert.False(CommonUtil.AreClose("3", 3));
            Assert.False(CommonUtil.AreClose(true, false));

            // A difference of about 1e-14 at 100 counts as close, while 1e-4 does not.
            Assert.True(DoubleUtil.AreClose(100, 100.00000000000001));
            Assert.False(DoubleUtil.AreClose(100, 100.0001));
        }

        [Fact]
        public void GetTypeFromTypeCode_NamesTheSystemType()
        {
            Assert.Equal(typeof(int), TypeUtils.GetTypeFromTypeCode(TypeCode.Int32));
            Assert.Equal(typeof(DBNull), TypeUtils.GetTypeFromTypeCode(TypeCode.DBNull));
            Assert.Equal(typeof(object), TypeUtils.GetTypeFromTypeCode(TypeCode.Object));
            // Empty has no system type and gives null, while DBNull and Object map to their types.
            Assert.Null(TypeUtils.GetTypeFromTypeCode(TypeCode.Empty));
        }

        private sealed class Model
        {
            public string Name;
        }

        /// <summary>
        /// Shows both SetValue forms: a ref to a backing field, and an action plus an explicit name
        /// for a value stored in another object.
        /// </summary>
        private sealed class Sample : ViewModelBase
        {
            private int _value;
            private readonly Model _model = new Model();

            public int Value
            {
                get => _value;
                set => SetValue(ref _value, value);
            }

            public string Name
            {
                get => _model.Name;
                set => SetValue(() => _model.Name = value, nameof(Name));
            }
        }

        [Fact]
        public void ViewModelBase_NotifiesChangedValuesByName()
        {
            var sample = new Sample();
            var names = new List<string>();
            sample.PropertyChanged += (sender, args) => names.Add(args.PropertyName);

            sample.Value = 1;
            // Assigning the same value again raises nothing, so Value appears only once in the
            // names.
            sample.Value = 1;
            sample.Name = "n";

            Assert.Equal(new[] { "Value", "Name" }, names);
            Assert.Equal("n", sample.Name);
        }

        [Fact]
        public void ViewCommand_RunsEitherFormAndAsksItsCondition()
        {
            object received = null;
            // The condition receives the command parameter, so a null parameter disables this
            // command.
            var withParameter = new ViewCommand(parameter => received = parameter, parameter => parameter != null);
            Assert.False(withParameter.CanExecute(null));
            withParameter.Execute(5);
            Assert.Equal(5, received);

            bool enabled = false, ran = false;
            var parameterless = new ViewCommand(() => ran = true, () => enabled);
            Assert.False(parameterless.CanExecute(null));
            enabled = true;
            Assert.True(parameterless.CanExecute(null));
            parameterless.Execute(null);
            Assert.True(ran);

            // A command with no condition can always execute; ClampCan and ClampCant are shared
            // commands that answer true and false.
            Assert.True(new ViewCommand(() => { }).CanExecute(null));
            Assert.True(ViewCommand.ClampCan.CanExecute(null));
            Assert.False(ViewCommand.ClampCant.CanExecute(null));
        }

        [Fact]
        public void AddRange_AddsAllWithOneReset()
        {
            var collection = new RangeObservableCollection<int> { 1 };
            var actions = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (sender, args) => actions.Add(args.Action);

            // The two items go in with one Reset notification instead of one Add per item.
            collection.AddRange(new[] { 2, 3 });

            Assert.Equal(new[] { 1, 2, 3 }, collection);
            Assert.Equal(new[] { NotifyCollectionChangedAction.Reset }, actions);
        }
    }
}

/*
 * Places faceplate windows on the screen of their owner window, keeping per-screen lists of fixed
 * unpinned slots and of pinned windows in static dictionaries keyed by device name. Slots for the
 * screens are built on the first AddUnpinnedFaceplate call, which fills the first empty slot or
 * recycles the one shown longest ago by closing its window. Pin, Unpin and Close move a window
 * between the slot set and the pinned list and raise PinnedFaceplatesCollectionChanged with the
 * device name as sender. ActivateFaceplate and GetActiveFaceplate search the slots before the
 * pinned lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Base
{
    public sealed class FaceplateWindowSlot
    {
        private const int FaceplateWidth = 450;
        private const int FaceplateHeight = 470;


        #region Properties

        /// <summary>
        /// Keyed by Screen.DeviceName; AddScreen is the only place entries are added, and it adds
        /// to this and PinnedFaceplates together, so both dictionaries hold the same keys.
        /// </summary>
        private static Dictionary<string, List<FaceplateWindowSlot>> FaceplateSlots { get; set; }
        private static Dictionary<string, List<Window>> PinnedFaceplates { get; set; }

        public static event EventHandler PinnedFaceplatesCollectionChanged; 

        private static double ScreenMetricsRatio { get; set; }

        public Point ShowPosition { get; private set; }

        public Window Faceplate { get; private set; }

        public BaseControlProcessViewModel ViewModel => Faceplate?.DataContext as BaseControlProcessViewModel;

        /// <summary>
        /// A slot is free when it has no window; RemoveUnpinnedFaceplate frees it without closing
        /// the window.
        /// </summary>
        public bool IsEmpty => Faceplate == null;

        public DateTime ShowTime { get; private set; }

        #endregion


        #region Constructor

        static FaceplateWindowSlot()
        {
            FaceplateSlots = new Dictionary<string, List<FaceplateWindowSlot>>();
            PinnedFaceplates = new Dictionary<string, List<Window>>();
        

            // Divides WinForms pixel sizes by WPF device-independent sizes to get the scale that
            // turns pixel geometry into WPF coordinates; e.g. a 1920x1040 working area over a
            // 1536x864 screen gives 1.25 and about 1.204, and the larger, 1.25, is kept.
            var widthScreenMetricsRatio = Screen.PrimaryScreen.WorkingArea.Width / SystemParameters.PrimaryScreenWidth;
            var heightScreenMetricsRatio = Screen.PrimaryScreen.WorkingArea.Height / SystemParameters.PrimaryScreenHeight;

            ScreenMetricsRatio = Math.Max(widthScreenMetricsRatio, heightScreenMetricsRatio);
        }

        public FaceplateWindowSlot(Point showPosition)
        {
            ShowPosition = showPosition;
        }

        #endregion


        #region Public Methods

        public void ShowUnpinnedFaceplate(Window faceplate)
        {
            if (faceplate != null)
            {
                Faceplate = faceplate;

                // A window that is already visible keeps its position, but ShowTime is still
                // refreshed, which pushes it to the back of the recycling order.
                if (!faceplate.IsVisible)
                {
                    Faceplate.Left = ShowPosition.X;
                    Faceplate.Top = ShowPosition.Y;
                    Faceplate.Show();
                }
                ShowTime = DateTime.Now;
            }
        }

        public static void AddUnpinnedFaceplate(Window faceplate)
        {
            if (faceplate.Owner != null)
            {
                // The first call builds slots for every screen present at that moment; a screen
                // that appears later gets its slots below when it first owns a faceplate.
                if (FaceplateSlots.Count == 0)
                {
                    foreach (var screen in Screen.AllScreens)
                    {
                        AddScreen(screen);
                    }
                }

                // The owner's screen, not the faceplate's, picks which slot set is used.
                var owner = Screen.FromHandle(new WindowInteropHelper(faceplate.Owner).Handle);
                if (!FaceplateSlots.ContainsKey(owner.DeviceName))
                {
                    AddScreen(owner);
                }

                // Slot lists run from the rightmost position leftwards, so the first empty one
                // found is the rightmost free position.
                foreach (var slot in FaceplateSlots[owner.DeviceName])
                {
                    if (slot.IsEmpty)
                    {
                        slot.ShowUnpinnedFaceplate(faceplate);
                        return;
                    }
                }

                // With every slot busy, the slot shown longest ago is reused: its window is closed
                // and the new one takes its position. A screen with no slots leaves the faceplate
                // unshown.
                var prevFaceplateWindow = FaceplateSlots[owner.DeviceName].OrderBy(e => e.ShowTime).FirstOrDefault();
                if (prevFaceplateWindow != null)
                {
                    prevFaceplateWindow.Faceplate?.Close();
                    prevFaceplateWindow.ShowUnpinnedFaceplate(faceplate);
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws for a device name already present, which is why
        /// AddUnpinnedFaceplate checks ContainsKey before calling this.
        /// </summary>
        private static void AddScreen(Screen screen)
        {
            FaceplateSlots.Add(screen.DeviceName, new List<FaceplateWindowSlot>());
            PinnedFaceplates.Add(screen.DeviceName, new List<Window>());

            // Worked example at scale 1.25 for a 1920x1040 working area at left 0: 1536 / 495 =
            // 3.10, truncated to 3, minus 1 gives 2 columns; with GlobalMaxShowedFaceplates of 5,
            // maxCount is 2; top is 1040 / 1.25 / 2 - 235 = 181.
            var faceplatesInRow = (int) (screen.WorkingArea.Width / ScreenMetricsRatio / (FaceplateWidth * 1.1)) - 1;
            var maxCount = Math.Min(faceplatesInRow, (int) BaseViewModel.GlobalMaxShowedFaceplates);
            var fixedPositionTop = screen.WorkingArea.Height / ScreenMetricsRatio / 2 - FaceplateHeight / 2;
            // Counts down from the rightmost column, giving X values 990 then 495 in the example;
            // column 0 at the left edge is never used, and a maxCount of zero or less creates no
            // slots.
            for (var count = faceplatesInRow; count > faceplatesInRow - maxCount; count--)
            {
                var position = new Point(screen.WorkingArea.Left / ScreenMetricsRatio + FaceplateWidth * 1.1 * count,
                fixedPositionTop);
                FaceplateSlots[screen.DeviceName].Add(new FaceplateWindowSlot(position));
            }
        }

        public static void RemoveUnpinnedFaceplate(Window faceplate)
        {
            foreach (var screenName in FaceplateSlots.Keys)
            {
                // Only the slot is cleared; the window stays open, and the loop goes on over every
                // screen.
                var slot = FaceplateSlots[screenName].FirstOrDefault(e => e.Faceplate == faceplate);
                if (slot != null)
                {
                    slot.Faceplate = null;
                }
            }
        }

        /// <summary>
        /// Only a window with an owner that sits in a slot or a pinned list is activated; any other
        /// window returns false.
        /// </summary>
        public static bool ActivateFaceplate(Window faceplate)
        {
            if (faceplate != null)
            {
                if (faceplate.Owner != null)
                {
                    foreach (var screenName in FaceplateSlots.Keys)
                    {
                        var slot = FaceplateSlots[screenName].FirstOrDefault(e => e.Faceplate == faceplate);
                        if (slot != null)
                        {
                            return WindowFlashActivate(faceplate);
                        }
                    }

                    foreach (var screenName in PinnedFaceplates.Keys)
                    {
                        if (PinnedFaceplates[screenName].Contains(faceplate))
                        {
                            return WindowFlashActivate(faceplate);
                        }
                    }
                }
            }

            return false;
        }

        private static bool WindowFlashActivate(Window faceplate)
        {
            bool res;
            res = faceplate.Activate();

            // Hides and reshows the window on the UI dispatcher 300 ms apart as a visual flash;
            // this runs on a pool thread, and the Activate result is returned without waiting for
            // it.
            System.Threading.Tasks.Task.Run(() =>
            {
                System.Windows.Application.Current.Dispatcher.Invoke(faceplate.Hide);
                System.Threading.Thread.Sleep(300);
                System.Windows.Application.Current.Dispatcher.Invoke(faceplate.Show);
            });

            return res;
        }

        /// <summary>
        /// Matches by ItemFullName and searches unpinned slots only, so a pinned faceplate yields
        /// false here.
        /// </summary>
        public static bool ActivateFaceplate(BaseControlProcessViewModel faceplateViewModel)
        {
            foreach (var screenName in FaceplateSlots.Keys)
            {
                var slot = FaceplateSlots[screenName].FirstOrDefault(e => e.ViewModel?.ItemFullName == faceplateViewModel.ItemFullName);
                if (slot != null)
                {
                    bool res;
                    res = slot.Faceplate.Activate();

                    System.Threading.Tasks.Task.Run(() =>
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(slot.Faceplate.Hide);
                        System.Threading.Thread.Sleep(300);
                        System.Windows.Application.Current.Dispatcher.Invoke(slot.Faceplate.Show);
                    });

                    return res;
                }
            }

            return false;
        }

        public static Window GetActiveFaceplate()
        {
            foreach (var screenName in FaceplateSlots.Keys)
            {
                // Screens are searched slot list by slot list first and pinned lists second, and
                // the first active window found is returned.
                var faceplate = FaceplateSlots[screenName].FirstOrDefault(e => !e.IsEmpty && e.Faceplate.IsActive)?.Faceplate;
                if (faceplate != null)
                {
                    return faceplate;
                }
            }

            foreach (var screenName in PinnedFaceplates.Keys)
            {
                foreach (var faceplate in PinnedFaceplates[screenName])
                {
                    if (faceplate.IsActive)
                    {
                        return faceplate;
                    }
                }
            }

            return null;
        }

        public static void Pin(Window faceplate)
        {
            // The window leaves its slot before the pin check, so when CheckPinnable fails it is
            // held in neither collection.
            RemoveUnpinnedFaceplate(faceplate);
            
            if (faceplate.Owner != null)
            {
                var owner = Screen.FromHandle(new WindowInteropHelper(faceplate.Owner).Handle);
                // CheckPinnable runs first and returns false for an unknown device name, so the
                // indexer is reached only for a screen that has a pinned list; the Contains check
                // keeps a window from being listed twice.
                if (CheckPinnable(faceplate) && !PinnedFaceplates[owner.DeviceName].Contains(faceplate))
                {
                    PinnedFaceplates[owner.DeviceName].Add(faceplate);
                    PinnedFaceplatesCollectionChanged?.Invoke(owner.DeviceName, EventArgs.Empty);
                }
            }
        }

        public static void Unpin(Window faceplate)
        {
            if (faceplate.Owner != null)
            {
                var owner = Screen.FromHandle(new WindowInteropHelper(faceplate.Owner).Handle);

                if (PinnedFaceplates.TryGetValue(owner.DeviceName, out List<Window> list))
                {
                    // Only a window that was pinned goes back to a slot, and AddUnpinnedFaceplate
                    // may then close the oldest unpinned faceplate to make room.
                    if (list.Remove(faceplate))
                    {
                        PinnedFaceplatesCollectionChanged?.Invoke(owner.DeviceName, EventArgs.Empty);
                        AddUnpinnedFaceplate(faceplate);
                    }
                }
            }
        }

        /// <summary>
        /// Drops the window from whichever collection holds it and raises the event only when it
        /// was pinned; the window itself is not closed here.
        /// </summary>
        public static void Close(Window faceplate)
        {
            if (faceplate.Owner != null)
            {
                var owner = Screen.FromHandle(new WindowInteropHelper(faceplate.Owner).Handle);
                if (PinnedFaceplates.TryGetValue(owner.DeviceName, out List<Window> list))
                {
                    if (list.Remove(faceplate))
                    {
                        PinnedFaceplatesCollectionChanged?.Invoke(owner.DeviceName, EventArgs.Empty);
                    }
                    else
                    {
                        RemoveUnpinnedFaceplate(faceplate);
                    }
                }
            }
        }

        public static bool CheckPinnable(Window faceplate)
        {
            if (faceplate.Owner != null)
            {
                var owner = Screen.FromHandle(new WindowInteropHelper(faceplate.Owner).Handle);
                
                if (PinnedFaceplates.TryGetValue(owner.DeviceName, out List<Window> list))
                {
                    // A pinned list is full once it holds GlobalMaxPinnedFaceplates windows.
                    return list.Count < BaseViewModel.GlobalMaxPinnedFaceplates;
                }
            }
            
            return false;
        }

        #endregion
    }
}

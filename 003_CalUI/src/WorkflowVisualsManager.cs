/*
 * Keeps pools of ready-made ChildWindowFrame objects, with one queue per visual type for regular
 * canvases and another for printable ones, filled by the static constructor. GetFinalVisual takes
 * a frame from the matching pool, or builds one when it is empty, and binds it to a window.
 * ReturnFinalVisuals unbinds a frame and queues it back. The pools are keyed by the control type
 * from WorkflowVisualsFactory, so window kinds sharing a control share a queue, and per-type bind
 * counts and times are recorded as frames are bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using CalMAN_Workflow;

namespace CalUI
{
    public static class WorkflowVisualsManager
    {
        /// <summary>
        /// Guards the pool setup in the static constructor and CreateInitialVariables.
        /// </summary>
        private static object SyncRoot = new object();
        private static Dictionary<Type, Queue<ChildWindowFrame>> CurrentVisuals = new Dictionary<Type, Queue<ChildWindowFrame>>();
        private static Dictionary<Type, Queue<ChildWindowFrame>> CurrentPrintableVisuals = new Dictionary<Type, Queue<ChildWindowFrame>>();
        /// <summary>
        /// Set once the pools have been filled. CreateInitialVariables checks it before and after
        /// taking SyncRoot.
        /// </summary>
        private static bool IsInited = false;

        public static readonly Stopwatch getTimer = new Stopwatch();
        public static readonly Stopwatch bindTimer = new Stopwatch();

        public class createCountTimer
        {
            public int BindCount
            {
                get;
                set;
            }

            public readonly Stopwatch BindTime = new Stopwatch();
        }
        /// <summary>
        /// Holds, per window type, how many frames GetFinalVisual has bound and the time spent
        /// binding. An entry is added the first time a type is requested.
        /// </summary>
        public static readonly Dictionary<ChildWindowTypes, createCountTimer> bindTimers = new Dictionary<ChildWindowTypes, createCountTimer>();
        
        static WorkflowVisualsManager()
        {
            lock (SyncRoot)
            {
                // Initialize a dictionary for all visual types that exist
                foreach(ChildWindowTypes windowType in Enum.GetValues(typeof(ChildWindowTypes)))
                {
                    Type visualType = WorkflowVisualsFactory.GetVisualType(windowType);
                    if (visualType != null)
                    {
                        // Several window types map to the same control, so this check keeps one
                        // queue per control type.
                        if (!CurrentVisuals.ContainsKey(visualType))
                            CurrentVisuals.Add(visualType, new Queue<ChildWindowFrame>());
                        if (!CurrentPrintableVisuals.ContainsKey(visualType))
                            CurrentPrintableVisuals.Add(visualType, new Queue<ChildWindowFrame>());
                    }
                }

                CreateInitialVariables();
                IsInited = true;
            }
        }


        /// <summary>
        /// Fills each pool to a target size: the count from visualTypeCounts, or 1 for unlisted
        /// types, and twice that for the printable pool. The static constructor runs it before
        /// setting IsInited, so any later call finds IsInited true and does nothing.
        /// </summary>
        public static void CreateInitialVariables()
        {

            if (!IsInited)
            {
                lock (SyncRoot)
                {
                    if (!IsInited)
                    {
                        Dictionary<ChildWindowTypes, int> visualTypeCounts = new Dictionary<ChildWindowTypes, int>()
                    {
                        {ChildWindowTypes.ACTIONBUTTON, 5},
                        {ChildWindowTypes.DATAFIELD, 10},
                        {ChildWindowTypes.LUMINANCE, 2},
                        {ChildWindowTypes.GAMUT_CIE, 2},
                        {ChildWindowTypes.PATTERN_WINDOW, 1},
                        { ChildWindowTypes.TEXTAREA, 2},
                        {ChildWindowTypes.GRAPHIC, 3}
                    };

                        foreach (ChildWindowTypes windowType in Enum.GetValues(typeof(ChildWindowTypes)))
                        {
                            Type visualType = WorkflowVisualsFactory.GetVisualType(windowType);
                            if (visualType != null)
                            {

                                int visualCount = 1;
                                if (visualTypeCounts.ContainsKey(windowType))
                                {
                                    visualCount = visualTypeCounts[windowType];
                                }
                                // The loops only add frames, so a queue shared by several window
                                // types ends at the largest target among them. LineChart, with
                                // LUMINANCE at 2 and the other chart kinds at 1, gets 2 regular
                                // frames and 4 printable ones.
                                while (CurrentVisuals[visualType].Count < visualCount)
                                {
                                    ChildWindowFrame frame = CreateNewVisuals(windowType);
                                    CurrentVisuals[visualType].Enqueue(frame);
                                }

                                // Each printable CreateNewVisuals call also queues its extra
                                // frame, so every pass adds two. DATAFIELD's printable target of
                                // 20 is reached in 10 passes.
                                while (CurrentPrintableVisuals[visualType].Count < (visualCount * 2))
                                {
                                    ChildWindowFrame frame = CreateNewVisuals(windowType, true);
                                    CurrentPrintableVisuals[visualType].Enqueue(frame);
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null only when the window type has no visual type in the factory. Otherwise it
        /// returns a frame whose WindowLogic is the given window.
        /// </summary>
        public static ChildWindowFrame GetFinalVisual(ChildWindow childWindow, bool isPrintable)
        {
            if (!bindTimers.ContainsKey(childWindow.ItemType))
            {
                bindTimers.Add(childWindow.ItemType, new createCountTimer());
            }
            getTimer.Start();
            ChildWindowFrame visualsFrame = GetOrCreateVisual(childWindow.ItemType, isPrintable);
            getTimer.Stop();
            if (visualsFrame != null)
            {

                bindTimer.Restart();
                bindTimer.Start();
                bindTimers[childWindow.ItemType].BindCount++;
                bindTimers[childWindow.ItemType].BindTime.Start();
                visualsFrame.WindowLogic = childWindow;
                bindTimers[childWindow.ItemType].BindTime.Stop();
                bindTimer.Stop();

                return visualsFrame;
            }
            return null;
        }

        public static void ReturnFinalVisuals(ChildWindowFrame visualsFrame, bool isPrintable)
        {
            if (visualsFrame == null)
                return;
            // The pool is chosen from the window the frame is bound to, so the frame must still be
            // bound when it is returned. The caller's isPrintable decides which of the two queues
            // receives it.
            ChildWindow cw = visualsFrame.WindowLogic;
            visualsFrame.WindowLogic = null;
            Type visualType = WorkflowVisualsFactory.GetVisualType(cw.ItemType);
            if (isPrintable)
            {
                CurrentPrintableVisuals[visualType].Enqueue(visualsFrame);
            }
            else
            {
                CurrentVisuals[visualType].Enqueue(visualsFrame);
            }

        }

        /// <summary>
        /// Dequeues from the printable or the regular pool as asked, and builds a new frame only
        /// when that queue is empty. An unmapped type yields null.
        /// </summary>
        private static ChildWindowFrame GetOrCreateVisual(ChildWindowTypes type, bool isPrintable)
        {
            ChildWindowFrame visualsFrame = null;
            Type visualType = WorkflowVisualsFactory.GetVisualType(type);
            if (visualType != null)
            {

                if (isPrintable)
                {
                    if (CurrentPrintableVisuals[visualType].Count > 0)
                        visualsFrame = CurrentPrintableVisuals[visualType].Dequeue();
                }
                else
                {
                    if (CurrentVisuals[visualType].Count > 0)
                        visualsFrame = CurrentVisuals[visualType].Dequeue();
                }

                if (visualsFrame == null)
                {
                    visualsFrame = CreateNewVisuals(type, isPrintable);
                }
            }
            return visualsFrame;
        }

        /// <summary>
        /// Builds a frame around a new control from the factory and marks whether it is printable.
        /// A printable request also adds one printable frame to the pool, so that pool grows by one
        /// while the built frame is handed back.
        /// </summary>
        private static ChildWindowFrame CreateNewVisuals(ChildWindowTypes type, bool isPrintable = false)
        {
            ChildWindowFrame visualsFrame = new ChildWindowFrame();
            visualsFrame.FrameContent.Content = WorkflowVisualsFactory.GetVisual(type);

            visualsFrame.IsPrintable = isPrintable;

            if (isPrintable)
            {
                // An additional printable frame is queued right away.
                ChildWindowFrame realTimeFrame = new ChildWindowFrame();
                realTimeFrame.FrameContent.Content = WorkflowVisualsFactory.GetVisual(type);
                realTimeFrame.IsPrintable = true;
                Type visualType = WorkflowVisualsFactory.GetVisualType(type);
                CurrentPrintableVisuals[visualType].Enqueue(realTimeFrame);
            }

            return visualsFrame;
        }
    }
}

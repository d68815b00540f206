/*
 * Provides the size-module commands for the current PowerPoint selection: resizing the selected
 * shapes to a chosen mode and swapping the first two selected shapes. Each command is built on
 * first read and cached in its field, and can run only while an active window has more than one
 * shape selected. Both swap commands go through ExchangePositionShapes, which unlocks aspect
 * ratio, captures both rectangles, runs a per-command lambda, then calls SetZOrder so the shapes
 * also trade stacking places.
 */
using garriTra.Helpers.ShapesHelper;
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Resize;
using MvvmCross.Commands;
using System.Windows;
using System;
using System.Linq;
using Vanara.Extensions.Reflection;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class SizeViewModel : BasicViewModel
    {
        /// <summary>
        /// Created once in the constructor and reused by every resize request.
        /// </summary>
        private readonly ResizeShapesManager resizeManager;
        private IMvxCommand<ResizeShapeMode?> resizeShapesForceCommand;
        private IMvxCommand exchangePositionForceCommand;
        private IMvxCommand exchangePositionCommand;

        public SizeViewModel() : base(DesignToolsKind.Size, ApplicationHelper.Version.PowerPoint2003, 1)
        {
            resizeManager = new ResizeShapesManager();
        }

        public IMvxCommand<ResizeShapeMode?> ResizeShapesForceCommand
        {
            get
            {
                return resizeShapesForceCommand ?? (resizeShapesForceCommand = new MvxCommand<ResizeShapeMode?>(async a =>
                {
                    // A null mode or a missing active window makes the command do nothing.
                    if (!a.HasValue || this.ParentViewModel.ActiveWindow == null)
                    {
                        return;
                    }

                    await this.ParentViewModel.HandleWithUndoAndActive(() =>
                    {
                        // The mode is applied to the whole selected ShapeRange, not only two
                        // shapes.
                        this.resizeManager.Apply(this.ParentViewModel.ActiveWindow.Selection.ShapeRange, a.Value);
                    });
                }, a =>
                {
                    if (this.ParentViewModel.ActiveWindow == null)
                    {
                        return false;
                    }
                    // All three commands share this rule: disabled unless at least two shapes are
                    // selected.
                    return this.ParentViewModel.ActiveWindow.Selection.ShapeRange.Count > 1;
                }));
            }
        }

        public IMvxCommand ExchangePositionForceCommand
        {
            get
            {
                return exchangePositionForceCommand ?? (exchangePositionForceCommand = new MvxCommand(async () =>
                {
                    if (this.ParentViewModel.ActiveWindow == null)
                    {
                        return;
                    }

                    await this.ParentViewModel.HandleWithUndoAndActive(() =>
                    {
                        this.ExchangePositionShapes((shape1, shape2, rect1, rect2) =>
                        {
                            // Each shape takes the other's full rectangle, so size as well as
                            // position is exchanged.
                            shape1.RestoreRect(rect2);
                            shape2.RestoreRect(rect1);
                        });
                    });
                }, () =>
                {
                    if (this.ParentViewModel.ActiveWindow == null)
                    {
                        return false;
                    }
                    return this.ParentViewModel.ActiveWindow.Selection.ShapeRange.Count > 1;
                }));
            }
        }

        public IMvxCommand ExchangePositionCommand
        {
            get
            {
                return exchangePositionCommand ?? (exchangePositionCommand = new MvxCommand(async () =>
                {
                    if (this.ParentViewModel.ActiveWindow == null)
                    {
                        return;
                    }

                    await this.ParentViewModel.HandleWithUndoAndActive(() =>
                    {
                        this.ExchangePositionShapes((shape1, shape2, rect1, rect2) =>
                        {
                            // Centres shape1 on rect2 while keeping shape1's own size; e.g. rect2
                            // Left 100 Width 200 (centre 200) and shape1 Width 50 give left1 = 200
                            // - 25 = 175, with any fraction truncated by the int cast.
                            int left1 = (int)(rect2.Left + rect2.Width / 2 - shape1.Width / 2f), top1 = (int)(rect2.Top + rect2.Height / 2 - shape1.Height / 2f);
                            int left2 = (int)(rect1.Left + rect1.Width / 2 - shape2.Width / 2f), top2 = (int)(rect1.Top + rect1.Height / 2 - shape2.Height / 2f);

                            shape1.Left = left1;
                            shape1.Top = top1;
                            shape2.Left = left2;
                            shape2.Top = top2;
                        });
                    });
                }, () =>
                {
                    if (this.ParentViewModel.ActiveWindow == null)
                    {
                        return false;
                    }
                    return this.ParentViewModel.ActiveWindow.Selection.ShapeRange.Count > 1;
                }));
            }
        }

        private void ExchangePositionShapes(Action<Microsoft.Office.Interop.PowerPoint.Shape, Microsoft.Office.Interop.PowerPoint.Shape, Rect, Rect> action)
        {
            if (this.ParentViewModel.ActiveWindow == null)
            {
                return;
            }

            // Only the first two shapes in selection order are swapped; any further selected
            // shapes are left alone.
            var shapes = this.ParentViewModel.ActiveWindow.Selection.ShapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();
            var shape1 = shapes[0];
            var shape2 = shapes[1];
            // Unlocking aspect ratio lets width and height be set independently, so RestoreRect
            // can impose the other shape's exact proportions.
            shape1.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
            shape2.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;

            // Both rectangles are read before the action runs, so the lambda always sees pre-swap
            // geometry even after moving shape1.
            var rect1 = shape1.GetRect();
            var rect2 = shape2.GetRect();

            action(shape1, shape2, rect1, rect2);

            //Z-order
            var value = (shape1, shape2);
            this.SetZOrder(ref value);
        }

        private void SetZOrder(ref (Microsoft.Office.Interop.PowerPoint.Shape shape1, Microsoft.Office.Interop.PowerPoint.Shape shape2) value)
        {
            // A shape reporting Id -1 skips the stacking swap; position changes already made
            // remain.
            if ((int)value.shape1.Id == -1 || (int)value.shape2.Id == -1)
            {
                return;
            }

            object parent = this.ParentViewModel.ActiveWindow.Selection.ShapeRange?.Parent as object;
            // The selection's parent is typed only as object, so its Shapes collection is read by
            // property name through reflection.
            var slideShapes = parent == null ? null : ReflectionExtensions.GetPropertyValue<Microsoft.Office.Interop.PowerPoint.Shapes>(parent, "Shapes");
            var shapes = slideShapes?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();
            // Positions in the slide's Shapes list stand for stacking order; the sign of
            // intervalIndex says which shape lies in front and its magnitude how many steps
            // separate them.
            var indexOfLowerShape = shapes.IndexOf(value.shape1);
            var intervalIndex = shapes.IndexOf(value.shape2) - indexOfLowerShape;
            Microsoft.Office.Core.MsoZOrderCmd zorderCmd21, zorderCmd22;
            if (intervalIndex < 0)
            {
                zorderCmd21 = Microsoft.Office.Core.MsoZOrderCmd.msoSendBackward;
                zorderCmd22 = Microsoft.Office.Core.MsoZOrderCmd.msoBringForward;
            }
            else
            {
                zorderCmd21 = Microsoft.Office.Core.MsoZOrderCmd.msoBringForward;
                zorderCmd22 = Microsoft.Office.Core.MsoZOrderCmd.msoSendBackward;
            }

            // Each loop pass moves both shapes one step toward each other's place, and the final
            // single move finishes the exchange. Trace [s1,C,D,s2], intervals 3: pass 1 gives
            // [C,s1,s2,D], pass 2 gives [C,s2,s1,D] then [s2,C,s1,D], and the odd final step moves
            // s1 forward to [s2,C,D,s1].
            var intervals = Math.Abs(intervalIndex);
            for (int i = 0; i < intervals - 1; i++)
            {
                value.shape1.ZOrder(zorderCmd21);
                value.shape2.ZOrder(zorderCmd22);
            }

            // For adjacent shapes, intervals is 1: the loop is skipped and one move of shape1
            // swaps them.
            if ((intervals % 2) == 0)
            {
                value.shape2.ZOrder(zorderCmd22);
            }
            else
            {
                value.shape1.ZOrder(zorderCmd21);
            }
        }
    }
}

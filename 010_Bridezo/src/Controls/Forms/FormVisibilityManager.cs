/*
 * Defines four shared sets of show and hide animations. Each is a VisualStateManager with one
 * group holding a "Hidden" and a "Shown" state. Each state is a list of transitions that drive
 * properties such as FormBase.VisibilityProperty (a float from 0 to 1), Control.OpacityProperty
 * (an int up to 255), Control.ScaleProperty and a context menu's relative width and height. The
 * fields are static readonly, so every user of one field shares the same manager object.
 */
using Bridezo.Animations;
using Bridezo.UI;
using Bridezo.Controls.Base;
namespace Bridezo.Controls.Forms {
    public static class FormVisibilityManager {
        /// <summary>
        /// Plain fade: both states move visibility and opacity over 500 duration units. Hidden sets
        /// only targets (0 and 0). Shown also fixes the start at 0, so showing begins from fully
        /// invisible.
        /// </summary>
        public static readonly VisualStateManager Default = new VisualStateManager(new VisualStateGroup(
            new VisualState("Hidden", new Transition[] {
                new FloatTransition {
                    Property = FormBase.VisibilityProperty,
                    To = 0f,
                    Duration = 500,
                    Tracking = TrackMode.Keep
                },
                new IntTransition {
                    Property = Control.OpacityProperty, Duration = 500, To = 0, Tracking = TrackMode.Keep
                }
            }),
            new VisualState("Shown", new Transition[] {
                new FloatTransition {
                    Property = FormBase.VisibilityProperty,
                    From = 0f,
                    To = 1f,
                    Duration = 500,
                    Tracking = TrackMode.Keep
                },
                new IntTransition {
                    Property = Control.OpacityProperty,
                    Duration = 500, From = 0, To = 255,
                    Tracking = TrackMode.Keep
                }
            })));

        

        /// <summary>
        /// Dialog variant: hiding takes 350, shorter than showing at 400. Showing adds a scale from
        /// ScaleTransform.Zero2D to One over 500 with BackEase.Out, so the scale keeps running 100
        /// units after the fade has finished.
        /// </summary>
        public static readonly VisualStateManager DefaultDialog = new VisualStateManager(new VisualStateGroup(
            new VisualState("Hidden", new Transition[] {
                new FloatTransition {
                    Property = FormBase.VisibilityProperty,
                    To = 0f,
                    Duration = 350,
                    Tracking = TrackMode.Keep
                },
                new IntTransition {
                    Property = Control.OpacityProperty, Duration = 350, To = 0, Tracking = TrackMode.Keep
                }
            }),
            new VisualState("Shown", new Transition[] {
                new FloatTransition {
                    Property = FormBase.VisibilityProperty,
                    From = 0f,
                    To = 1f,
                    Duration = 400,
                    Tracking = TrackMode.Keep
                },
                new ScaleTransition {
                    Property = Control.ScaleProperty,
                    From = ScaleTransform.Zero2D,
                    To = ScaleTransform.One,
                    Duration = 500,
                    Tracking = TrackMode.Keep,
                    EasingFunction = BackEase.Out
                },
                new IntTransition {
                    Property = Control.OpacityProperty, Duration = 400, From = 0, To = 255, Tracking = TrackMode.Keep
                }
            })));
        
        /// <summary>
        /// Popup menu variant: Shown grows the scale like the dialog and runs visibility over 600.
        /// Opacity reaches 255 within 20 and has no From. Relative width and height each go from 0
        /// to 1 with duration 1 and no delay, so the menu's own size is effectively full at once
        /// and the visible growth comes from the scale.
        /// </summary>
        public static readonly VisualStateManager PopupContextMenu = new VisualStateManager(new VisualStateGroup(
            new VisualState("Hidden", new Transition[] {
                new FloatTransition {
                    // This Hidden state matches the dialog and context menu ones: visibility and
                    // opacity go to 0 over 350, rather than 500 as in Default.
                    Property = FormBase.VisibilityProperty,
                    To = 0f,
                    Duration = 350,
                    Tracking = TrackMode.Keep
                },
                new IntTransition {
                    Property = Control.OpacityProperty, Duration = 350, To = 0, Tracking = TrackMode.Keep
                }
            }),
            new VisualState("Shown", new Transition[] {
                new ScaleTransition {
                    Property = Control.ScaleProperty,
                    From = ScaleTransform.Zero2D,
                    To = ScaleTransform.One,
                    Duration = 500,
                    Tracking = TrackMode.Keep,
                    EasingFunction = BackEase.Out
                },
                new FloatTransition {
                    Property = FormBase.VisibilityProperty,
                    From = 0f,
                    To = 1f,
                    Duration = 600,
                    Tracking = TrackMode.Keep
                },
                new IntTransition {
                    Property = Control.OpacityProperty,
                    Duration = 20,
                    To = 255,
                    Tracking = TrackMode.Keep
                },
                new FloatTransition {
                    Property = ContextMenuBase.RelativeWidthProperty,
                    From = 0f,
                    To = 1f,
                    Duration = 1,
                    Delay = 0,
                    Tracking = TrackMode.Keep
                },
                new FloatTransition {
                    Property = ContextMenuBase.RelativeHeightProperty,
                    From = 0f,
                    To = 1f,
                    Duration = 1,
                    Delay = 0,
                    EasingFunction = new PowerEase {
                        Mode = EasingMode.EaseIn,
                        Power = 4
                    },
                    Tracking = TrackMode.Keep
                }
                
            })));
        
        /// <summary>
        /// Context menu that unfolds in steps, reading Delay as a start offset. Width grows from 0
        /// to 1 between 200 and 600. Height grows between 400 and 650 with a power-4 EaseIn, which
        /// starts slow and speeds up. Visibility runs from 0 to 600 and opacity reaches 255 within
        /// 20, so the menu is opaque while its size is still opening.
        /// </summary>
        public static readonly VisualStateManager DefaultContextMenu = new VisualStateManager(new VisualStateGroup(
            new VisualState("Hidden", new Transition[] {
                new FloatTransition {
                    Property = FormBase.VisibilityProperty,
                    To = 0f,
                    Duration = 350,
                    Tracking = TrackMode.Keep
                },
                new IntTransition {
                    Property = Control.OpacityProperty, Duration = 350, To = 0, Tracking = TrackMode.Keep
                }
            }),
            new VisualState("Shown", new Transition[] {
                new FloatTransition {
                    // Unlike PopupContextMenu there is no scale transition, so the opening look
                    // comes from the relative width and height alone.
                    Property = FormBase.VisibilityProperty,
                    From = 0f,
                    To = 1f,
                    Duration = 600,
                    Tracking = TrackMode.Keep
                },
                new IntTransition {
                    Property = Control.OpacityProperty,
                    Duration = 20,
                    To = 255,
                    Tracking = TrackMode.Keep
                },
                new FloatTransition {
                    Property = ContextMenuBase.RelativeWidthProperty,
                    From = 0f,
                    To = 1f,
                    Duration = 400,
                    Delay = 200,
                    Tracking = TrackMode.Keep
                },
                new FloatTransition {
                    Property = ContextMenuBase.RelativeHeightProperty,
                    From = 0f,
                    To = 1f,
                    Duration = 250,
                    Delay = 400,
                    EasingFunction = new PowerEase {
                        Mode = EasingMode.EaseIn,
                        Power = 4
                    },
                    Tracking = TrackMode.Keep
                }
                
            })));
    }
}

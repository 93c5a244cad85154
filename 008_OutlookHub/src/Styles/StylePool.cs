/*
 * Builds four shared style dictionaries once, in the static constructor. Each dictionary is a
 * MetroStyles, and styles are added per control type with SetClass and per name with SetNamed.
 * EMails and EmailDetails get the same black-on-white Page, Toolbar and ScrollPanel styles.
 * Details and EmailDetails get the same label and TitleDetailsImageItem fonts. Outlook overrides
 * only the TextItem font. The dialog and dialog-button styles go only into EMails.
 */
using Bridezo.Windows;
using Bridezo.Windows.Styles;
using Bridezo.Utils;
using Bridezo.Shapes;
using Bridezo.Controls;
using Bridezo.Controls.Forms;

namespace OutlookHub.Styles
{
    public static class StylePool
    {
        public static readonly StyleDictionary Outlook;
        public static readonly StyleDictionary EMails;
        public static readonly StyleDictionary Details;
        public static readonly StyleDictionary EmailDetails;

        static StylePool()
        {
            // Details and EmailDetails are created first because their setup below is interleaved
            // with EMails; as static readonly fields they can be assigned only in this
            // constructor.
            Details = new MetroStyles();
            EmailDetails = new MetroStyles();

            Outlook = new MetroStyles();
            Outlook.SetClass<TextItem>(new TextItemStyle()
            {
                Font = OutlookHub.Utils.FontPool.MediumRegularFont,
            });


            EMails = new MetroStyles();
            // Registered under TabPage.LabelStyleName; the same big font at scale 1.5 is repeated
            // for Details and EmailDetails, so changing one does not change the others.
            EMails.SetNamed(new LabelStyle()
            {
                Name = TabPage.LabelStyleName,
                Font = OutlookHub.Utils.FontPool.BigRegularFont,
                FontScale = 1.5f,
            });

            Details.SetNamed(new LabelStyle()
            {
                Name = TabPage.LabelStyleName,
                Font = OutlookHub.Utils.FontPool.BigRegularFont,
                FontScale = 1.5f,
            });

            Details.SetClass<TitleDetailsImageItem>(new TitleDetailsImageItemStyle()
            {
                TitleFont= OutlookHub.Utils.FontPool.MediumRegularFont,
                DetailsFont = OutlookHub.Utils.FontPool.MediumRegularFont,
            });

            // Unselected tab text is black with alpha 128 out of 255, about half transparent.
            EMails.SetClass<TabControl>(new TabControlStyle()
            {
                UnselectedTextColor = PhoneColors.FromArgb(128, 0, 0, 0),
            });

            EmailDetails.SetNamed(new LabelStyle()
            {
                Name = TabPage.LabelStyleName,
                Font = OutlookHub.Utils.FontPool.BigRegularFont,
                FontScale = 1.5f,
            });

            // This Page style is duplicated in EmailDetails below; both must be edited to keep the
            // list and details pages alike.
            EMails.SetClass<Page>(new WindowStyle()
            {
                Background = PhoneColors.White,
                TextColor = PhoneColors.Black,
                ToolbarBackground = PhoneColors.White,
                ToolbarTextColor = PhoneColors.Black
            });
            EMails.SetClass<Toolbar>(new Style()
            {
                TextColor = PhoneColors.Black
            });
            EMails.SetClass<ScrollPanel>(new ScrollViewerStyle()
            {
                ScrollbarColor = PhoneColors.Black
            });
            // Same black scrollbar as EMails; the details page puts its content in a
            // ScrollStackPanel.
            EmailDetails.SetClass<ScrollPanel>(new ScrollViewerStyle()
            {
                ScrollbarColor = PhoneColors.Black
            });

            EmailDetails.SetClass<Page>(new WindowStyle()
            {
                Background = PhoneColors.White,
                TextColor = PhoneColors.Black,
                ToolbarBackground = PhoneColors.White,
                ToolbarTextColor = PhoneColors.Black
            });
            EmailDetails.SetClass<Toolbar>(new Style()
            {
                TextColor = PhoneColors.Black
            });

            // EmailDetails gets no MessageDialog or DialogButton entry; those two styles below are
            // added only to EMails.
            EmailDetails.SetClass<TitleDetailsImageItem>(new TitleDetailsImageItemStyle()
            {
                TitleFont= OutlookHub.Utils.FontPool.MediumRegularFont,
                DetailsFont = OutlookHub.Utils.FontPool.MediumRegularFont,
            });

            // Message Dialog Style
            EMails.SetClass<MessageDialog>(new FormStyle()
            {
                Background = PhoneColors.Light,
                Chrome = new BorderShape() { BorderSize = 2, Color = PhoneColors.Medium },
                Color = PhoneColors.White,
                TextColor = PhoneColors.Black,
                TransitionManager = TransitionManagers.DialogTransitionManager,
                ForceTextColor = true
            });

            // DialogButton
            EMails.SetClass<DialogButton>(
                new Style()
                {
                    TextColor = PhoneColors.Black,
                    Chrome = new BorderShape() { BorderSize = 4, Color = PhoneColors.Black },
                    Background = Shape.Empty
                });
        }
    }
}

/*
 * A WPF control that carries an image and a caption as dependency properties, so templates and
 * bindings can set and read them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Skup.CustomControls
{
    public class TileContent : Control
    {
        /// <summary>
        /// Registered with a null default, as Text is too.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof (ImageSource), typeof (TileContent), new PropertyMetadata(default(ImageSource)));

        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue. Bindings and styles set the
        /// dependency property directly, so logic added to this setter would not run for them.
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {
                return (ImageSource) GetValue(ImageSourceProperty);
            }
            set
            {
                SetValue(ImageSourceProperty, value);
            }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof (string), typeof (TileContent), new PropertyMetadata(default(string)));

        public string Text
        {
            get
            {
                return (string) GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }
    }
}

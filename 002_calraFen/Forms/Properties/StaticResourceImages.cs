using System.Drawing;

namespace calraFen
{
    /// <summary>
    /// The images of the old screens, beside the data of <see cref="Properties.StaticResource"/> (which the
    /// core keeps free of drawing types): the program's icon and the photoTAN picture shown before a bank
    /// sends one. Both are placeholders: the system's application icon and a blank picture.
    /// </summary>
    internal static class StaticResourceImages
    {
        private static readonly Image blankTan = new Bitmap(120, 120);

        extension(Properties.StaticResource)
        {
            /// <summary>The icon of the program's windows.</summary>
            public static Icon calraFen => SystemIcons.Application;

            /// <summary>The picture in the place of the photoTAN.</summary>
            public static Image tan => blankTan;
        }
    }
}

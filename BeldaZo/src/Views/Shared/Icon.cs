/*
 * Holds string constants, one glyph character each, meant as the Text of a FontAwesomeIcon label;
 * that label sets its FontFamily to FontAwesome, so the character is drawn as an icon rather than
 * as ordinary text.
 */
namespace BeldaZo.Views.Shared
{
    /// <summary>
    /// FontAwesome 4.7 glyphs used by the menus and buttons.
    /// </summary>
    public static class Icon
    {
        public const string FAForward = "\uf04e";
        public const string FAUser = "\uf007";
        public const string FABell = "\uf0f3";
        public const string FALaw = "\uf24e";
        public const string FAInfoCircle = "\uf05a";
        public const string FALock = "\uf023";
        public const string FAChevronRight = "\uf054";
        public const string FAChevronLeft = "\uf053";
        public const string FABars = "\uf0c9";
        public const string FACheck = "\uf00c";
        public const string FACheckCircle = "\uf058";
        public const string FACamera = "\uf030";
    }
}

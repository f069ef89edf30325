using Android.Text;
using Java.Lang;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// Keeps white space out of a password field: typed or pasted text holding a space, tab or line
    /// break is not inserted.
    /// </summary>
    public class PasswordInputFilter : Object, IInputFilter
    {
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            for (int i = start; i < end; i++)
            {
                if (char.IsWhiteSpace(source.CharAt(i)))
                {
                    return new String("");
                }
            }
            return null;
        }
    }
}

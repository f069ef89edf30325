/*
 * Empty model with only a constructor, so JSON read into it keeps nothing.
 */
namespace DALVIREN.Core.Models
{
    public class RefreshTokenOutput
    {
        public RefreshTokenOutput()
        {
        }
    }
}

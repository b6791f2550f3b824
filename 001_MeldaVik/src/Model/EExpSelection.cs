/*
 * Three scopes, All, Visible and Selected, implicitly valued 0 to 2.
 */
namespace MeldaVik.Model
{
    public enum EExpSelection
    {
        All,
        Visible,
        Selected
    }
}

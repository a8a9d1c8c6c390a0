namespace NormeLin.ApiModel.Common
{
    /// <summary>
    /// Profil des angemeldeten Benutzers.
    /// </summary>
    public class UserProfile
    {
    }
}

// Stand-ins for the ad SDK wrapper and the sign-in wrappers: no ad is shown and nobody signs in.
public class ExtraSDKManager
{
    public static readonly ExtraSDKManager Instance = new ExtraSDKManager();

    public void Initialize()
    {
    }
}

public class LoginManager
{
    public static readonly LoginManager Instance = new LoginManager();

    public void Initialize()
    {
    }
}

public class SocialManager
{
    public static readonly SocialManager Instance = new SocialManager();

    public void Initialize()
    {
    }
}

/*
 * Messages reporting that a player pressed an in-app purchase button. The Google request carries
 * user id, name, level, VIP, package name and product id; the Apple request carries the same
 * without the package name. Neither response adds anything to BaseResponse.
 */
using UnityEngine;
using BraroTo.Message;

public class UserPressIAPGoogleRequest : BaseRequest
{
    public UserPressIAPGoogleRequest() : base(AbiRequestType.USER_PRESS_IAP_GOOGLE)
    {
    }

	public string userId { get; set; }
	public string name { get; set; }
    public int level { get; set; }
    public int vip { get; set; }
    public string packageName { get; set; }
	public string productId { get; set; }
}

public class UserPressIAPGoogleResponse : BaseResponse
{
    public UserPressIAPGoogleResponse() : base()
	{
	}
}

public class UserPressIAPAppleRequest : BaseRequest
{
    public UserPressIAPAppleRequest() : base(AbiRequestType.USER_PRESS_IAP_APPLE)
    {
    }

	public string userId { get; set; }
	public string name { get; set; }
    public int level { get; set; }
    public int vip { get; set; }
	public string productId { get; set; }
}

public class UserPressIAPAppleResponse : BaseResponse
{
    public UserPressIAPAppleResponse() : base()
	{
	}
}

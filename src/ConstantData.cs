/// <summary>
/// DecodeData keys of the subscriptions: whether a tier was bought through the newer store flow
/// (set by HandleSubscriptions) and the tier index bought (set by ClientSubscriptionManager).
/// </summary>
public class ConstantData
{
    public const string NewGoldSub = "NewGoldSub";
    public const string NewLegendarySub = "NewLegendarySub";
    public const string TypeGoldSub = "TypeGoldSub";
    public const string TypeCrystalSub = "TypeCrystalSub";
    public const string TypeLegendarySub = "TypeLegendarySub";
}

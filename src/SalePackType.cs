/// <summary>
/// The sale packs the shop offers, by the id stored in "ItemSale" and compared with a pack
/// button's coin. Ids 0..20 open in the sale dialog from the home button. The older names
/// (X2Inapp..., SalePackCard...) are the same packs under the names the home button art uses.
/// </summary>
public enum SalePackType
{
    OfferPack = 0,
    GunPack = 1,
    SuperShip = 2,
    UltraPack = 3,
    DroneTicket = 4,
    X2InappTicket = 4,
    FlowShip = 5,
    X2InappShip1 = 5,
    LaserShip = 6,
    X2InappShip3 = 6,
    ArrangeShip = 7,
    X2InappShip5 = 7,
    ThroughShip = 8,
    X2InappShip9 = 8,
    LegendaryPack = 9,
    MillionairePack = 10,
    KingPack = 11,
    X2InappCrystal = 12,
    PirateKing = 13,
    X2InappShip12 = 13,
    SupplyPack = 14,
    GoldCardPack = 15,
    Terminator = 16,
    X2InappShip17 = 16,
    CardBronzeDamage = 18,
    SalePackCardDamage = 18,
    CardBronzePower = 21,
    SalePackCardPower = 21,
    CardSilverSuper = 24,
    SalePackCardSuper = 24,
}

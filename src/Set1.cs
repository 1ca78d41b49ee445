using System;

/// <summary>
/// The rewards part of a gift-code award; a field left at 0 gives nothing. coin is gold, B power,
/// DanB crystals, DanP super, Sung... the ships 1..10, pice pieces; level, Vip/VipPoint, the
/// drones and eventCoin are written to the save when the award is handled.
/// </summary>
[Serializable]
public class Set1
{
    public int coin;
    public int B;
    public int DanB;
    public int DanP;
    public int Heart;
    public int Bomb;
    public int Shield;
    public int SungDo;
    public int SungXanh;
    public int SungVang;
    public int SungDuoi;
    public int SungLaser;
    public int SungLan;
    public int SungXuyen;
    public int SungHaiTac;
    public int SungHuyDiet;
    public int Sung10;
    public int pice;
    public int normalChest;
    public int epicChest;
    public int level;
    public int Vip;
    public int VipPoint;
    public int Drone1;
    public int Drone2;
    public int Drone3;
    public int Drone4;
    public int Drone5;
    public int Drone6;
    public int Drone7;
    public int Drone8;
    public int eventCoin;
}

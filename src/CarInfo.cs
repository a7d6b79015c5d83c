/// <summary>A car's upgrade levels, lives and score bonuses.</summary>
public class CarInfo
{
    public int speed;
    public int acceleration;
    public int brake;
    public int nitro;
    public int steer;
    public int extraTime;
    public int totalLives;
    public float nearMissBonus;
    public float wrongWayBonus;
    public float speedingBonus;
}

/// <summary>
/// An opponent racer: it drives the lanes as traffic does, and hitting it counts as a crash into an
/// AI car (none at all in a multiplayer race).
/// </summary>
public class AICarControl : TrafficCar
{
}

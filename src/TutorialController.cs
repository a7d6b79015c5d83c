/// <summary>
/// The tutorial's state: while it runs, barrier hits are free and the car does not accelerate by
/// itself.
/// </summary>
public static class TutorialController
{
    public static bool tutorialOn;
}

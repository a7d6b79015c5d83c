/*
 * Static-instance wrapper that forwards engine-sound calls to the Fabric SoundPack Engine under
 * one event name. Awake stores the latest instance. StartEngine starts the event with the given
 * RPM and a load of 0.1, while ResumeEngine only restarts it.
 */
using UnityEngine;
using Fabric.SoundPack;

public class EngineSoundController : MonoBehaviour {

    public static EngineSoundController instance;

    private const string eventName = "V8";

    void Awake() {
        instance = this;
    }

    public void SetVolume(float soundVolume) {
        Engine.SetVolume(eventName, soundVolume);
    }

    public void StartEngine(float RPM) {
        Engine.Start(eventName);
        Engine.SetRPM(eventName, RPM);
        Engine.SetLoad(eventName, 0.1f);
    }

    public void StopEngine() {
        Engine.Stop(eventName);
    }

    public void ResumeEngine() {
        Engine.Start(eventName);
    }

    public void SetRPM(float RPM) {
        Engine.SetRPM(eventName, RPM);
    }

    public void SetLoad(float loadValue) {
        Engine.SetLoad(eventName, loadValue);
    }
}

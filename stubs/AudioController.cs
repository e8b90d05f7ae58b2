// Stand-in for the audio plug-in's AudioController: each sound or music change is printed as one line.
using UnityEngine;

public static class AudioController
{
    public static void Play(string audioID) => Engine.Print("sound " + audioID);

    public static void PlayMusic(string audioID) => Engine.Print("music " + audioID);

    public static void StopMusic(float fadeOut) => Engine.Print("music stops");

    public static void Stop(string audioID, float fadeOut) => Engine.Print("sound " + audioID + " stops");
}

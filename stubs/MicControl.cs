// Stand-in for the microphone (Microphone, AudioClip): it hears the 16-bit mono PCM WAV file that MIC_WAV
// names, looping at the file's own rate, or silence. MicControl replaces the outside microphone component.
using System;
using System.Linq;
using NAudio.Wave;
using UnityEngine;

public class MicControl : MonoBehaviour
{
    public float loudness;
    public int sampleWindow = 1024;
    private AudioClip _clip;

    void Start()
    {
        _clip = Microphone.Start(null, true, 10, 44100);
    }

    // The mean absolute level of the newest samples: 0 for silence, 1 at full scale.
    void Update()
    {
        var samples = new float[sampleWindow];
        _clip.GetData(samples, Microphone.GetPosition(null) - sampleWindow);
        loudness = samples.Sum(Math.Abs) / sampleWindow;
    }
}

namespace UnityEngine
{
    public class AudioClip
    {
        public int frequency;
        internal float[] data;

        // Samples from -1 to 1 from the offset on, going round the looping clip.
        public bool GetData(float[] buffer, int offset)
        {
            for (int i = 0; i < buffer.Length; i++) buffer[i] = data[((offset + i) % data.Length + data.Length) % data.Length];
            return true;
        }
    }

    public static class Microphone
    {
        static AudioClip clip;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            var path = Environment.GetEnvironmentVariable("MIC_WAV");
            clip = new AudioClip { frequency = frequency, data = new float[lengthSec * frequency] };
            if (string.IsNullOrEmpty(path)) return clip;
            using var reader = new WaveFileReader(path);
            clip.frequency = reader.WaveFormat.SampleRate;
            clip.data = new float[reader.SampleCount];
            reader.ToSampleProvider().Read(clip.data, 0, clip.data.Length);
            return clip;
        }

        // The sample being recorded now, which moves on with the game's time.
        public static int GetPosition(string deviceName) => (int)(Time.time * clip.frequency) % clip.data.Length;
    }
}

// Stand-in for Plugin.AudioRecorder (AudioRecorderService): the host has no microphone, so a recording is a silent WAV file as long as the time it ran.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Plugin.AudioRecorder
{
    public class AudioRecorderService
    {
        private const int SampleRate = 8000;
        // Where the recording is written.
        private static readonly string FilePath = Path.Combine(Path.GetTempPath(), "ARS_recording.wav");
        private TaskCompletionSource<string> _recording;
        private DateTime _started;

        public bool StopRecordingOnSilence { get; set; } = true;

        public bool IsRecording { get; private set; }

        /// <summary>
        /// The returned task completes with the file's path when the recording stops.
        /// </summary>
        public Task<Task<string>> StartRecording()
        {
            _recording = new TaskCompletionSource<string>();
            _started = DateTime.UtcNow;
            IsRecording = true;
            return Task.FromResult(_recording.Task);
        }

        public async Task StopRecording()
        {
            if (!IsRecording)
                return;

            IsRecording = false;
            var samples = (int)((DateTime.UtcNow - _started).TotalSeconds * SampleRate);
            await File.WriteAllBytesAsync(FilePath, SilentWave(samples));
            _recording.TrySetResult(FilePath);
        }

        // 8 kHz, 8-bit mono PCM; silence is the middle value 128.
        private static byte[] SilentWave(int samples)
        {
            using var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream, Encoding.ASCII, true))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + samples);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(SampleRate);
                writer.Write(SampleRate);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples);
                for (var i = 0; i < samples; i++)
                    writer.Write((byte)128);
            }
            return stream.ToArray();
        }
    }
}

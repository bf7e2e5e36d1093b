using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

namespace LansaNix.ClientHooks
{
    // Local voice audio.
    //
    // Capture and playback go straight to the audio driver through winmm:
    //
    //   * one capture device, paced by the wave API itself - the driver hands
    //     back a 320-sample (20 ms) buffer once it is full, so no timer is needed,
    //   * one output device fed by a mixer that sums every speaker on its own
    //     thread.
    public static class VoiceAudio
    {
        /// <summary>
        /// 16 kHz mono: 320 samples per frame is 20 ms, and each frame is 640 bytes of 16-bit PCM
        /// in the driver buffers.
        /// </summary>
        public const int SampleRate = 16000;
        public const int FrameSamples = 320;

        // How often a playing speaker ran dry, and how often frames were dropped because a speaker's queue was full.
        public static int Underruns;
        public static int Overflows;

        static Capture _capture;
        static Playback _playback;

        // -------------------------------------------------------------- capture

        public static void StartCapture(Action<short[]> onFrame)
        {
            if (_capture != null) {
                return;
            }
            // Open returns null when no microphone opens, so a later StartCapture tries again.
            _capture = Capture.Open(onFrame);
        }

        public static void StopCapture()
        {
            // The field is cleared before Close so a second StopCapture sees null and never closes
            // the same device twice.
            Capture capture = _capture;
            _capture = null;
            if (capture != null) {
                capture.Close();
            }
        }

        // ------------------------------------------------------------- playback

        public static void StartPlayback()
        {
            if (_playback != null) {
                return;
            }
            // Open returns null when the output cannot open, so a later StartPlayback tries again.
            _playback = Playback.Open();
        }

        public static void StopPlayback()
        {
            Playback playback = _playback;
            _playback = null;
            if (playback != null) {
                playback.Close();
            }
        }

        public static void Push(long speaker, short[] pcm)
        {
            // Read once into a local: StopPlayback may clear the field between the check and the
            // call.
            Playback playback = _playback;
            if (playback != null) {
                playback.Mixer.Push(speaker, pcm);
            }
        }

        public static void Flush()
        {
            Playback playback = _playback;
            if (playback != null) {
                playback.Mixer.Clear();
            }
        }

        public static void Forget(long speaker)
        {
            Playback playback = _playback;
            if (playback != null) {
                playback.Mixer.Remove(speaker);
            }
        }

        internal static short Clamp(int sample)
        {
            // Saturates instead of wrapping: 40000 becomes 32767, where a plain cast would turn it
            // into a negative sample.
            return (short)(sample > 32767 ? 32767 : sample < -32768 ? -32768 : sample);
        }

        // ======================================================================
        //
        // Levels, applied to the PCM itself: the microphone gain on capture, the
        // speaker gain and the output scale in the mixer.
        //
        // ======================================================================

        public static volatile float MicGain = 1.0f;
        public static volatile float SpeakerGain = 1.0f;
        public static volatile float OutputScale = 1.0f;

        internal static class Agc
        {
            // The level a voice is brought towards, as a peak sample.
            const float Target = 12000.0f;

            // The most the gain may lift a quiet voice.
            const float MaxGain = 12.0f;

            // A peak below this is background noise, not someone speaking: the gain is not
            // sized on it, and a frame that quiet is turned down to this fraction of the gain.
            const int Gate = 80;
            const float GateLevel = 0.3f;

            // How much of the envelope is kept from one frame to the next as the signal falls.
            const float Release = 0.97f;

            // How far towards a higher gain each frame moves; a lower gain is taken at once.
            const float Rise = 0.05f;

            static float _envelope;
            static float _gain = 1.0f;

            public static float Gain { get { return _gain; } }

            // Adjust the signal in place; returns the frame's peak.
            public static int Process(short[] pcm)
            {
                int peak = 0;
                foreach (short sample in pcm) {
                    peak = Math.Max(peak, Math.Abs((int)sample));
                }

                // The envelope follows a rising peak at once and falls by 3% a frame, so short
                // pauses between words do not swing the gain up.
                _envelope = Math.Max(peak, _envelope * Release);
                if (_envelope >= Gate) {
                    // Gain lies between 1 and MaxGain and is never below unity: an envelope of
                    // 1000 gives 12000 / 1000 = 12, one of 24000 gives 1.
                    float goal = Math.Max(1.0f, Math.Min(MaxGain, Target / _envelope));
                    // Rise moves 5% of the gap per frame: from 1 towards 12 the first frame gives
                    // 1.55.
                    _gain = goal < _gain ? goal : _gain + (goal - _gain) * Rise;
                }

                // Whatever the numbers above do, the signal must not clip.
                if (peak > 0 && peak * _gain > 30000.0f) {
                    // A peak of 10000 caps the gain at 3.0, whatever the envelope asked for; this
                    // lowered gain also carries into later frames.
                    _gain = 30000.0f / peak;
                }

                // Only the applied factor is gated; the stored gain is not reduced by a quiet
                // frame.
                float gate = peak < Gate ? _gain * GateLevel : _gain;

                // A factor within 1% of unity leaves the buffer untouched and skips the multiply.
                if (Math.Abs(gate - 1.0f) < 0.01f) {
                    return peak;
                }

                for (int i = 0; i < pcm.Length; i++) {
                    pcm[i] = Clamp((int)(pcm[i] * gate));
                }

                return peak;
            }
        }

        // ======================================================================
        //
        // The mixer: a short queue of frames per speaker, summed 20 ms at a time.
        // A speaker starts playing once StartFrames are queued and stops when its
        // queue runs dry.
        //
        // ======================================================================

        internal sealed class Mixer
        {
            const int StartFrames = 2;
            const int MaxFrames = 8;
            const int MaxSpeakers = 40;

            readonly Dictionary<long, Speaker> _speakers = new Dictionary<long, Speaker>();
            readonly int[] _sum = new int[FrameSamples];

            sealed class Speaker
            {
                public bool Playing;
                public readonly Queue<short[]> Frames = new Queue<short[]>();
            }

            public void Push(long id, short[] pcm)
            {
                if (pcm == null || pcm.Length != FrameSamples) {
                    return;
                }
                lock (_speakers) {
                    Speaker speaker;
                    if (!_speakers.TryGetValue(id, out speaker)) {
                        // Speakers beyond MaxSpeakers are dropped until Remove or Clear frees a
                        // slot; existing speakers still accept frames.
                        if (_speakers.Count >= MaxSpeakers) {
                            return;
                        }
                        _speakers[id] = speaker = new Speaker();
                    }
                    speaker.Frames.Enqueue(pcm);
                    // The oldest frames go first, so a backed-up speaker skips ahead rather than
                    // falling further behind; at most 8 frames (160 ms) stay queued.
                    while (speaker.Frames.Count > MaxFrames) {
                        speaker.Frames.Dequeue();
                        Interlocked.Increment(ref Overflows);
                    }
                }
            }

            public void Clear()
            {
                lock (_speakers) {
                    _speakers.Clear();
                }
            }

            public void Remove(long id)
            {
                lock (_speakers) {
                    _speakers.Remove(id);
                }
            }

            // Fill one output buffer with the next 20 ms of every speaker - on the playback thread.
            public void Mix(short[] output)
            {
                // The int sum holds up to 40 full-scale speakers without overflow; clipping
                // happens once, after the gain.
                Array.Clear(_sum, 0, _sum.Length);
                float gain = SpeakerGain * OutputScale;

                lock (_speakers) {
                    foreach (Speaker speaker in _speakers.Values) {
                        // Waiting for two frames before starting gives a speaker 20 ms of slack
                        // against network jitter.
                        if (!speaker.Playing && speaker.Frames.Count >= StartFrames) {
                            speaker.Playing = true;
                        }
                        if (!speaker.Playing) {
                            continue;
                        }
                        // A dry speaker stops and must build up StartFrames again before it is
                        // heard, rather than stuttering frame by frame.
                        if (speaker.Frames.Count == 0) {
                            speaker.Playing = false;
                            Interlocked.Increment(ref Underruns);
                            continue;
                        }
                        short[] frame = speaker.Frames.Dequeue();
                        for (int i = 0; i < FrameSamples; i++) {
                            _sum[i] += frame[i];
                        }
                    }
                }

                for (int i = 0; i < FrameSamples; i++) {
                    output[i] = Clamp((int)(_sum[i] * gain));
                }
            }
        }

        // ======================================================================
        //
        // The wave API.  Sixteen-bit mono at 16 kHz, into and out of the
        // machine's default devices.
        //
        // ======================================================================

        // -------------------------------------------------------------- Windows

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        struct WaveFormat
        {
            public ushort FormatTag; // 1 = PCM
            public ushort Channels;
            public uint SamplesPerSec;
            public uint AvgBytesPerSec;
            public ushort BlockAlign;
            public ushort BitsPerSample;
            public ushort Size;

            public static WaveFormat Pcm16Mono(int rate)
            {
                var format = new WaveFormat();
                format.FormatTag = 1;
                format.Channels = 1;
                format.SamplesPerSec = (uint)rate;
                // Two bytes per sample: 16000 Hz gives 32000 bytes a second and a block of 2.
                format.AvgBytesPerSec = (uint)(rate * 2);
                format.BlockAlign = 2;
                format.BitsPerSample = 16;
                format.Size = 0;
                return format;
            }
        }

        // WAVEHDR, mirrored field for field - BytesRecorded is the number of bytes the driver actually stored.
        [StructLayout(LayoutKind.Sequential)]
        struct WaveHeader
        {
            public IntPtr Data;
            public uint BufferLength;
            public uint BytesRecorded;
            public IntPtr User;
            public uint Flags;
            public uint Loops;
            public IntPtr Next;
            public IntPtr Reserved;
        }

        static class Winmm
        {
            public const int WaveMapper = -1; // the default device
            public const int CallbackEvent = 0x50000; // one signal per buffer that comes back

            [DllImport("winmm.dll")]
            public static extern int waveInOpen(out IntPtr device, int deviceId, ref WaveFormat format, IntPtr callback, IntPtr instance, int flags);
            [DllImport("winmm.dll")]
            public static extern int waveInPrepareHeader(IntPtr device, IntPtr header, int size);
            [DllImport("winmm.dll")]
            public static extern int waveInUnprepareHeader(IntPtr device, IntPtr header, int size);
            [DllImport("winmm.dll")]
            public static extern int waveInAddBuffer(IntPtr device, IntPtr header, int size);
            [DllImport("winmm.dll")]
            public static extern int waveInStart(IntPtr device);
            [DllImport("winmm.dll")]
            public static extern int waveInStop(IntPtr device);
            [DllImport("winmm.dll")]
            public static extern int waveInReset(IntPtr device);
            [DllImport("winmm.dll")]
            public static extern int waveInClose(IntPtr device);

            [DllImport("winmm.dll")]
            public static extern int waveOutOpen(out IntPtr device, int deviceId, ref WaveFormat format, IntPtr callback, IntPtr instance, int flags);
            [DllImport("winmm.dll")]
            public static extern int waveOutPrepareHeader(IntPtr device, IntPtr header, int size);
            [DllImport("winmm.dll")]
            public static extern int waveOutUnprepareHeader(IntPtr device, IntPtr header, int size);
            [DllImport("winmm.dll")]
            public static extern int waveOutWrite(IntPtr device, IntPtr header, int size);
            [DllImport("winmm.dll")]
            public static extern int waveOutReset(IntPtr device);
            [DllImport("winmm.dll")]
            public static extern int waveOutClose(IntPtr device);

            [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
            public static extern IntPtr CreateEventW(IntPtr attributes, bool manualReset, bool initialState, string name);
            // Returns when one of the buffers comes back, or when the timeout elapses.
            [DllImport("kernel32.dll")]
            public static extern int WaitForSingleObject(IntPtr handle, int milliseconds);
            [DllImport("kernel32.dll")]
            public static extern bool SetEvent(IntPtr handle);
            [DllImport("kernel32.dll")]
            public static extern bool CloseHandle(IntPtr handle);
        }

        // How often a device that forgot to signal is polled anyway - and the bound on Close()'s wait.
        const int WakeMs = 10;

        // ------------------------------------------------------------ the buffers

        // Unmanaged memory for the driver to read and write, and the headers that point at it.
        //
        // No GCHandle pins are needed and none are taken: AllocHGlobal memory never
        // moves and nothing collects it.
        sealed class WaveBuffers
        {
            const int Done = 0x1; // WHDR_DONE: the driver has finished with this buffer

            public static readonly int HeaderSize = Marshal.SizeOf(typeof(WaveHeader));
            // Where the fields the driver writes sit in the header.
            static readonly int FlagsOffset = (int)Marshal.OffsetOf(typeof(WaveHeader), "Flags");
            static readonly int RecordedOffset = (int)Marshal.OffsetOf(typeof(WaveHeader), "BytesRecorded");

            readonly IntPtr[] _headers;
            readonly IntPtr[] _data;

            public WaveBuffers(int count, int bytes)
            {
                _headers = new IntPtr[count];
                _data = new IntPtr[count];
                for (int i = 0; i < count; i++) {
                    _data[i] = Marshal.AllocHGlobal(bytes);
                    _headers[i] = Marshal.AllocHGlobal(HeaderSize);
                    var header = new WaveHeader();
                    header.Data = _data[i];
                    header.BufferLength = (uint)bytes;
                    // The header is written once here; after that only Flags is touched, so the
                    // prepared state the driver keeps is not overwritten.
                    Marshal.StructureToPtr(header, _headers[i], false);
                }
            }

            public IntPtr Header(int index) { return _headers[index]; }
            public IntPtr Data(int index) { return _data[index]; }

            public static bool IsDone(IntPtr header)
            {
                return (Marshal.ReadInt32(header, FlagsOffset) & Done) != 0;
            }
            public static void ClearDone(IntPtr header)
            {
                Marshal.WriteInt32(header, FlagsOffset, Marshal.ReadInt32(header, FlagsOffset) & ~Done);
            }
            public static int BytesRecorded(IntPtr header) { return Marshal.ReadInt32(header, RecordedOffset); }

            // Only once the device no longer has the buffers in hand.
            public void Free()
            {
                for (int i = 0; i < _headers.Length; i++) {
                    if (_headers[i] != IntPtr.Zero) {
                        Marshal.FreeHGlobal(_headers[i]);
                    }
                    if (_data[i] != IntPtr.Zero) {
                        Marshal.FreeHGlobal(_data[i]);
                    }
                    _headers[i] = _data[i] = IntPtr.Zero;
                }
            }
        }

        // ------------------------------------------------------------ capture

        sealed class Capture
        {
            // Several 20 ms buffers rather than one: while some are with the driver the others are being read.
            const int Buffers = 6;

            readonly Action<short[]> _onFrame;
            readonly IntPtr _done = Winmm.CreateEventW(IntPtr.Zero, false, false, null);
            readonly WaveBuffers _buffers = new WaveBuffers(Buffers, FrameSamples * 2);
            IntPtr _device;
            volatile bool _running;
            Thread _thread;

            Capture(Action<short[]> onFrame) { _onFrame = onFrame; }

            public static Capture Open(Action<short[]> onFrame)
            {
                var capture = new Capture(onFrame);
                var format = WaveFormat.Pcm16Mono(SampleRate);

                // The event is signalled as each buffer comes back; the thread still scans every
                // header because one signal may stand for several buffers.
                int result = Winmm.waveInOpen(out capture._device, Winmm.WaveMapper, ref format,
                                              capture._done, IntPtr.Zero, Winmm.CallbackEvent);
                if (result != 0) {
                    Debug.LogWarning("[LansaNix.Voice] no microphone (waveInOpen " + result + ")");
                    capture._buffers.Free();
                    Winmm.CloseHandle(capture._done);
                    return null;
                }

                for (int i = 0; i < Buffers; i++) {
                    result = Winmm.waveInPrepareHeader(capture._device, capture._buffers.Header(i), WaveBuffers.HeaderSize);
                    if (result == 0) {
                        result = Winmm.waveInAddBuffer(capture._device, capture._buffers.Header(i), WaveBuffers.HeaderSize);
                    }
                    if (result != 0) {
                        Debug.LogWarning("[LansaNix.Voice] microphone buffers refused (" + result + ")");
                        capture.Release();
                        return null;
                    }
                }

                // The thread starts before waveInStart so no buffer that comes back is missed.
                capture._running = true;
                capture._thread = new Thread(capture.Run);
                capture._thread.IsBackground = true;
                capture._thread.Name = "LansaNix voice capture";
                capture._thread.Start();

                Winmm.waveInStart(capture._device);
                Debug.Log("[LansaNix.Voice] microphone on");
                return capture;
            }

            void Run()
            {
                var native = new byte[FrameSamples * 2];
                while (_running) {
                    Winmm.WaitForSingleObject(_done, WakeMs);
                    if (!_running) {
                        break;
                    }

                    for (int i = 0; i < Buffers && _running; i++) {
                        IntPtr header = _buffers.Header(i);
                        if (!WaveBuffers.IsDone(header)) {
                            continue;
                        }
                        int recorded = WaveBuffers.BytesRecorded(header);
                        // A short buffer, as returned by a reset, is not passed on, since every
                        // frame must hold exactly FrameSamples samples.
                        if (recorded == native.Length) {
                            Marshal.Copy(_buffers.Data(i), native, 0, recorded);
                            var frame = new short[FrameSamples];
                            float gain = MicGain; // read once, so a slider moved mid-frame cannot step
                            for (int s = 0; s < FrameSamples; s++) {
                                // Samples are little-endian 16-bit as the driver stores them;
                                // MicGain is applied before the frame leaves this class.
                                frame[s] = Clamp((int)(BitConverter.ToInt16(native, s * 2) * gain));
                            }
                            if (_running) {
                                try {
                                    // The callback runs on the capture thread; an exception is
                                    // logged so it cannot end the thread and stall the microphone.
                                    _onFrame(frame);
                                } catch (Exception ex) {
                                    Debug.LogWarning("[LansaNix.Voice] capture: " + ex.Message);
                                }
                            }
                        }

                        // Back to the driver, recording on - or not, once Close() has asked
                        // for it: Release then resets the device.
                        WaveBuffers.ClearDone(header);
                        if (_running) {
                            Winmm.waveInAddBuffer(_device, header, WaveBuffers.HeaderSize);
                        }
                    }
                }

                // Teardown runs on this thread, after the loop, so the buffers are never freed
                // while Run still reads them.
                Release();
            }

            public void Close()
            {
                // Close only signals; the event wakes the thread at once instead of waiting out
                // WakeMs.
                _running = false;
                Winmm.SetEvent(_done);
            }

            void Release()
            {
                Winmm.waveInStop(_device);
                // Reset hands back every queued buffer, which is needed before the headers can be
                // unprepared and the memory freed.
                Winmm.waveInReset(_device);
                for (int i = 0; i < Buffers; i++) {
                    Winmm.waveInUnprepareHeader(_device, _buffers.Header(i), WaveBuffers.HeaderSize);
                }
                Winmm.waveInClose(_device);
                _buffers.Free();
                Winmm.CloseHandle(_done);
                Debug.Log("[LansaNix.Voice] microphone off");
            }
        }

        // ------------------------------------------------------------ playback

        sealed class Playback
        {
            const int Buffers = 4; // deep enough that one late write cannot leave the output with nothing to play

            public readonly Mixer Mixer = new Mixer();

            readonly IntPtr _done = Winmm.CreateEventW(IntPtr.Zero, false, false, null);
            readonly WaveBuffers _buffers = new WaveBuffers(Buffers, FrameSamples * 2);
            IntPtr _device;
            volatile bool _running;
            Thread _thread;

            public static Playback Open()
            {
                var playback = new Playback();
                var format = WaveFormat.Pcm16Mono(SampleRate);

                int result = Winmm.waveOutOpen(out playback._device, Winmm.WaveMapper, ref format,
                                               playback._done, IntPtr.Zero, Winmm.CallbackEvent);
                if (result != 0) {
                    Debug.LogWarning("[LansaNix.Voice] no audio output (waveOutOpen " + result + ")");
                    playback._buffers.Free();
                    Winmm.CloseHandle(playback._done);
                    return null;
                }
                for (int i = 0; i < Buffers; i++) {
                    result = Winmm.waveOutPrepareHeader(playback._device, playback._buffers.Header(i), WaveBuffers.HeaderSize);
                    if (result != 0) {
                        Debug.LogWarning("[LansaNix.Voice] audio output buffers refused (" + result + ")");
                        playback.Release();
                        return null;
                    }
                }

                playback._running = true;
                playback._thread = new Thread(playback.Run);
                playback._thread.IsBackground = true;
                playback._thread.Name = "LansaNix voice playback";
                playback._thread.Start();
                Debug.Log("[LansaNix.Voice] playback on");
                return playback;
            }

            void Run()
            {
                var pcm = new short[FrameSamples];
                var bytes = new byte[FrameSamples * 2];

                // Prime the device before the first signal can arrive.
                for (int i = 0; i < Buffers; i++) {
                    // Priming with silence keeps four buffers queued from the start, so the first
                    // signal finds buffers to refill.
                    Write(i, pcm, bytes);
                }

                while (_running) {
                    Winmm.WaitForSingleObject(_done, WakeMs);
                    if (!_running) {
                        break;
                    }
                    for (int i = 0; i < Buffers && _running; i++) {
                        IntPtr header = _buffers.Header(i);
                        if (!WaveBuffers.IsDone(header)) {
                            continue;
                        }
                        // One mixed frame per returned buffer keeps output paced by the device
                        // clock and not by a timer.
                        Mixer.Mix(pcm);
                        Write(i, pcm, bytes);
                    }
                }

                Release();
            }

            void Write(int index, short[] pcm, byte[] bytes)
            {
                for (int i = 0; i < FrameSamples; i++) {
                    // Little-endian byte order, the same as the driver's 16-bit PCM.
                    bytes[i * 2] = (byte)pcm[i];
                    bytes[i * 2 + 1] = (byte)(pcm[i] >> 8);
                }
                Marshal.Copy(bytes, 0, _buffers.Data(index), bytes.Length);
                // Done is cleared before the write, so a scan before the driver finishes does not
                // refill the buffer twice.
                WaveBuffers.ClearDone(_buffers.Header(index));
                Winmm.waveOutWrite(_device, _buffers.Header(index), WaveBuffers.HeaderSize);
            }

            public void Close()
            {
                _running = false;
                Winmm.SetEvent(_done);
            }

            void Release()
            {
                // Reset returns every buffer still playing, so unprepare and Free do not act on
                // memory the driver holds.
                Winmm.waveOutReset(_device);
                for (int i = 0; i < Buffers; i++) {
                    Winmm.waveOutUnprepareHeader(_device, _buffers.Header(i), WaveBuffers.HeaderSize);
                }
                Winmm.waveOutClose(_device);
                _buffers.Free();
                Winmm.CloseHandle(_done);
                Debug.Log("[LansaNix.Voice] playback off");
            }
        }
    }
}

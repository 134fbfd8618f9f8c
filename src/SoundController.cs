/*
 * Tracks music state without an audio backend: a set of playing tracks and two parameter
 * dictionaries, with each change logged. PlayMusic and StopMusic log only when the set actually
 * changes, so repeated calls stay silent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker
{
    /// <summary>
    /// The game's sound: keeps the music tracks that play and each music parameter's value.
    /// </summary>
    public class SoundController
    {
        public static SoundController I { get; } = new SoundController();

        /// <summary>
        /// A set, so a track is either playing or not, and playing it twice counts once.
        /// </summary>
        public readonly HashSet<MusicTrack> playingTracks = new HashSet<MusicTrack>();
        public readonly Dictionary<MusicParameter, int> parameters = new Dictionary<MusicParameter, int>();
        public readonly Dictionary<MusicParameter, int> currentRoomParameters = new Dictionary<MusicParameter, int>();

        public void PlayMusic(MusicTrack track)
        {
            // Add returns false for a track that is already playing, which skips the log.
            if (playingTracks.Add(track))
            {
                Debug.Log($"Music: play {track}");
            }
        }

        public void StopMusic(MusicTrack track)
        {
            if (playingTracks.Remove(track))
            {
                Debug.Log($"Music: stop {track}");
            }
        }

        public void StopAllTracks()
        {
            // Clears every track without logging each one; the parameter dictionaries are left as
            // they are.
            playingTracks.Clear();
            Debug.Log("Music: stop all tracks");
        }

        /// <summary>
        /// Sets a room's music layer: its level, and 1 if it is the room entered, else 0.
        /// </summary>
        public void SetMusicRoomParameter(MusicParameter parameter, int level, int isCurrentRoom)
        {
            // Shares the parameters dictionary with SetMusicParameter, so the later call of the
            // two wins for that parameter.
            parameters[parameter] = level;
            currentRoomParameters[parameter] = isCurrentRoom;
            Debug.Log($"Music: {parameter} = {level}, current room {isCurrentRoom}");
        }

        public void PlayOneShot(string eventPath)
        {
            Debug.Log($"Sound: {eventPath}");
        }

        /// <summary>
        /// The track appears only in the log; the value is stored per parameter, not per track.
        /// </summary>
        public void SetMusicParameter(MusicTrack track, MusicParameter parameter, int value)
        {
            parameters[parameter] = value;
            Debug.Log($"Music: {track} {parameter} = {value}");
        }
    }
}

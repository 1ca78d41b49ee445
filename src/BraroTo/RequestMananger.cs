/*
 * Adds one of each request behaviour to a single object that survives scene loads and exposes them
 * through public fields. The match check is reached only through the static ValidateBeforePlay.
 * Each behaviour keeps one callback, so a second request on the same behaviour replaces the
 * callback of one still waiting.
 */
using System;

namespace BraroTo
{
    /// <summary>
    /// Holds the game server's PvP and tournament request behaviours on one persistent object.
    /// </summary>
    public class RequestMananger : Singleton<RequestMananger>
    {
        public PvPArenaMatchingBehaviour PvPArenaMatchingBehaviour;
        public StorePvPHistoryBehaviour StorePvPHistoryBehaviour;
        public ReadPvPUserScoreBehaviour ReadPvPUserScoreBehaviour;
        public ClaimPvPRewardBehaviour ClaimPvPRewardBehaviour;
        public ReadPvPRandomInfoBehaviour ReadPvPRandomInfoBehaviour;
        public PlayTournamentBehaviour PlayTournament;
        public UpdateTopTournamentBehaviour UpdateTopTournament;
        private ValidateBeforePlayBehaviour validateBeforePlay;

        private void Awake()
        {
            // Kept across scene loads so behaviours waiting on an answer are not destroyed
            // mid-request.
            DontDestroyOnLoad(gameObject);
            // The fields stay null until Awake runs, so ValidateBeforePlay cannot be called before
            // then.
            PvPArenaMatchingBehaviour = gameObject.AddComponent<PvPArenaMatchingBehaviour>();
            StorePvPHistoryBehaviour = gameObject.AddComponent<StorePvPHistoryBehaviour>();
            ReadPvPUserScoreBehaviour = gameObject.AddComponent<ReadPvPUserScoreBehaviour>();
            ClaimPvPRewardBehaviour = gameObject.AddComponent<ClaimPvPRewardBehaviour>();
            ReadPvPRandomInfoBehaviour = gameObject.AddComponent<ReadPvPRandomInfoBehaviour>();
            PlayTournament = gameObject.AddComponent<PlayTournamentBehaviour>();
            UpdateTopTournament = gameObject.AddComponent<UpdateTopTournamentBehaviour>();
            validateBeforePlay = gameObject.AddComponent<ValidateBeforePlayBehaviour>();
        }

        /// <summary>
        /// Asks the server before an online match starts; the callback gets whether play may go on.
        /// </summary>
        public static void ValidateBeforePlay(Action<bool> callback)
        {
            Instance.validateBeforePlay.Request(callback);
        }
    }
}

/*
 * Builds and reads one request that reports a finished game to the server. The constructor only
 * stores its arguments, passing ao.SendGameResult and the callback to the base. SendContent later
 * takes the URL and the header dictionary from the base and adds every stored value under a key
 * from Network.EncodedStrings. Optional parts are left out when null or without a value.
 * CallbackNetworkContent reads the reply into mGameResult, which callers should use only after it
 * returned true.
 */
namespace A
{
    /// <summary>
    /// Overrides the two hooks of ap, SendContent for the outgoing body and CallbackNetworkContent
    /// for the reply; all other state is set once in the constructor.
    /// </summary>
    public class MessageSendGameResult : ap
    {
        /// <summary>
        /// m_value1, m_text, m_value2 and m_value3 are added on every send with no null or range
        /// test, so a null m_text goes out as a null value under its key.
        /// </summary>
        private int m_value1;
        private string m_text;
        private int m_value2;
        private int m_value3;
        /// <summary>
        /// Scorer lists are optional: a null list leaves its key out entirely, while a non-null
        /// list is converted with ToDataList at send time.
        /// </summary>
        private System.Collections.Generic.List<ScorerFootballer> m_scorers1;
        private System.Collections.Generic.List<ScorerFootballer> m_scorers2;
        /// <summary>
        /// The ten stat values are always added, one key each, in the order m_stat1 to m_stat10.
        /// </summary>
        private int m_stat1;
        private int m_stat2;
        private int m_stat3;
        private int m_stat4;
        private int m_stat5;
        private int m_stat6;
        private int m_stat7;
        private int m_stat8;
        private int m_stat9;
        private int m_stat10;
        /// <summary>
        /// Rating lists are passed to ToDataList with no null test, unlike the scorer lists, so
        /// both rating keys are always present in the body.
        /// </summary>
        private System.Collections.Generic.List<Rating> m_ratings1;
        private System.Collections.Generic.List<Rating> m_ratings2;
        /// <summary>
        /// Only the result of m_playData.axv() is sent, and it is computed inside SendContent, so
        /// it reflects the object's state when the body is built rather than at construction.
        /// </summary>
        private aj m_playData;
        /// <summary>
        /// Sent as the dictionary object itself under one key, not flattened into separate fields.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> m_counts;
        /// <summary>
        /// Optional; when null, the whole block of detail fields is left out of the body.
        /// </summary>
        private MatchArbitrary m_details;
        /// <summary>
        /// Optional; sent as the raw list of ints, and left out when null.
        /// </summary>
        private System.Collections.Generic.List<int> m_ids;
        /// <summary>
        /// Filled by CallbackNetworkContent from the reply; read it only after that method returned
        /// true.
        /// </summary>
        public GameResultData mGameResult;
        /// <summary>
        /// Both callbacks and the message kind go to the base; every other argument is stored
        /// unchanged for SendContent.
        /// </summary>
        [System.Diagnostics.DebuggerStepThroughAttribute]
        public MessageSendGameResult(
            ap.Callback callback,
            int value1,
            string text,
            int value2,
            int value3,
            System.Collections.Generic.List<ScorerFootballer> scorers1,
            System.Collections.Generic.List<ScorerFootballer> scorers2,
            int stat1,
            int stat2,
            int stat3,
            int stat4,
            int stat5,
            int stat6,
            int stat7,
            int stat8,
            int stat9,
            int stat10,
            System.Collections.Generic.List<Rating> ratings1,
            System.Collections.Generic.List<Rating> ratings2,
            aj playData,
            System.Collections.Generic.Dictionary<string, int> counts,
            MatchArbitrary details,
            System.Collections.Generic.List<int> ids
        ) : base(
            ao.SendGameResult,
            callback
        )
        {
            // Lists, dictionaries and MatchArbitrary are stored by reference, so changes made to them before
            // SendContent runs are what gets sent.
            m_value1 = value1;
            m_text = text;
            m_value2 = value2;
            m_value3 = value3;
            m_scorers1 = scorers1;
            m_scorers2 = scorers2;
            m_stat1 = stat1;
            m_stat2 = stat2;
            m_stat3 = stat3;
            m_stat4 = stat4;
            m_stat5 = stat5;
            m_stat6 = stat6;
            m_stat7 = stat7;
            m_stat8 = stat8;
            m_stat9 = stat9;
            m_stat10 = stat10;
            m_ratings1 = ratings1;
            m_ratings2 = ratings2;
            m_playData = playData;
            m_counts = counts;
            m_details = details;
            m_ids = ids;
        }
        /// <summary>
        /// Builds the request body. The order of the Add calls fixes the insertion order of the
        /// keys, and any throw from Add or from a conversion stops the body half built.
        /// </summary>
        [System.Diagnostics.DebuggerStepThroughAttribute]
        protected override bool SendContent(ref string _url, ref System.Collections.IDictionary _data)
        {
            // When GetHeaderData yields null, no fields are added, yet the method still returns true.
            _url = GetURL(HOST_NAME);
            _data = GetHeaderData();
            System.Collections.IDictionary a = _data;
            if (a != null)
            {
                // Keys come from EncodedStrings.Get. IDictionary.Add throws on a duplicate key, so every key
                // used below must resolve to a different string.
                a.Add((object)Network.EncodedStrings.Get(12266), (object)m_value1);
                a.Add((object)Network.EncodedStrings.Get(8567), (object)m_text);
                a.Add((object)Network.EncodedStrings.Get(9275), (object)m_value2);
                a.Add((object)Network.EncodedStrings.Get(9296), (object)m_value3);
                if (m_scorers1 != null)
                {
                    a.Add((object)Network.EncodedStrings.Get(9325), (object)ToDataList(m_scorers1));
                }
                if (m_scorers2 != null)
                {
                    a.Add((object)Network.EncodedStrings.Get(9372), (object)ToDataList(m_scorers2));
                }
                // Stats are added after the scorer keys, so the key sequence shifts only by
                // whichever scorer lists were null.
                a.Add((object)Network.EncodedStrings.Get(9427), (object)m_stat1);
                a.Add((object)Network.EncodedStrings.Get(9456), (object)m_stat2);
                a.Add((object)Network.EncodedStrings.Get(9493), (object)m_stat3);
                a.Add((object)Network.EncodedStrings.Get(9524), (object)m_stat4);
                a.Add((object)Network.EncodedStrings.Get(9563), (object)m_stat5);
                a.Add((object)Network.EncodedStrings.Get(9584), (object)m_stat6);
                a.Add((object)Network.EncodedStrings.Get(9613), (object)m_stat7);
                a.Add((object)Network.EncodedStrings.Get(9634), (object)m_stat8);
                a.Add((object)Network.EncodedStrings.Get(9663), (object)m_stat9);
                a.Add((object)Network.EncodedStrings.Get(9690), (object)m_stat10);
                // ToDataList is called here on both rating lists, without a null test.
                a.Add((object)Network.EncodedStrings.Get(9725), (object)ToDataList(m_ratings1));
                a.Add((object)Network.EncodedStrings.Get(9772), (object)ToDataList(m_ratings2));
                // axv() is evaluated at this point; m_playData must not be null when SendContent
                // runs.
                a.Add((object)Network.EncodedStrings.Get(9865), (object)m_playData.axv());
                a.Add((object)Network.EncodedStrings.Get(9890), (object)m_counts);
                // Detail fields are sent only when a MatchArbitrary was given. ebw and the six fields at the
                // end are always added. Each nullable field is added only when it has a value, so
                // "no value" arrives as a missing key, never as 0.
                if (m_details != null)
                {
                    // ebw is the only detail field added without a HasValue test before the six
                    // trailing fields.
                    a.Add((object)Network.EncodedStrings.Get(7857), (object)m_details.ebw);
                    if (m_details.eby.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(9933), (object)m_details.eby.Value);
                    }
                    if (m_details.ebz.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(9972), (object)m_details.ebz.Value);
                    }
                    if (m_details.eca.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10011), (object)m_details.eca.Value);
                    }
                    if (m_details.ecb.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10050), (object)m_details.ecb.Value);
                    }
                    if (m_details.ecc.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10089), (object)m_details.ecc.Value);
                    }
                    if (m_details.ecd.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10128), (object)m_details.ecd.Value);
                    }
                    if (m_details.ece.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10167), (object)m_details.ece.Value);
                    }
                    if (m_details.ecf.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10206), (object)m_details.ecf.Value);
                    }
                    if (m_details.ecg.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10245), (object)m_details.ecg.Value);
                    }
                    if (m_details.ech.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10284), (object)m_details.ech.Value);
                    }
                    // ebx is tested here, after ech, so its key follows the ech key in the body
                    // rather than sitting next to ebw.
                    if (m_details.ebx.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10325), (object)m_details.ebx.Value);
                    }
                    if (m_details.eci.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10376), (object)m_details.eci.Value);
                    }
                    if (m_details.ecj.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10427), (object)m_details.ecj.Value);
                    }
                    if (m_details.eck.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10478), (object)m_details.eck.Value);
                    }
                    if (m_details.ecl.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10529), (object)m_details.ecl.Value);
                    }
                    if (m_details.ecm.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10580), (object)m_details.ecm.Value);
                    }
                    if (m_details.ecn.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10631), (object)m_details.ecn.Value);
                    }
                    if (m_details.eco.HasValue)
                    {
                        a.Add((object)Network.EncodedStrings.Get(10682), (object)m_details.eco.Value);
                    }
                    // These six detail fields are added with no HasValue test, so their keys are
                    // present whenever m_details is set.
                    a.Add((object)Network.EncodedStrings.Get(11676), (object)m_details.ecu);
                    a.Add((object)Network.EncodedStrings.Get(11691), (object)m_details.ecp);
                    a.Add((object)Network.EncodedStrings.Get(11708), (object)m_details.ecq);
                    a.Add((object)Network.EncodedStrings.Get(11723), (object)m_details.ecr);
                    a.Add((object)Network.EncodedStrings.Get(11738), (object)m_details.ecs);
                    a.Add((object)Network.EncodedStrings.Get(11755), (object)m_details.ect);
                }
                // With a list of, say, three ids, the single key carries all three values; with
                // null, the key is absent.
                if (m_ids != null)
                {
                    a.Add((object)Network.EncodedStrings.Get(12676), (object)m_ids);
                }
            }
            // The result does not depend on whether any field was added.
            return true;
        }
        /// <summary>
        /// Returns false when the request failed; otherwise it returns the result of parsing the
        /// reply object under the EncodedStrings key into mGameResult. A true result means success
        /// and a parse that succeeded.
        /// </summary>
        [System.Diagnostics.DebuggerStepThroughAttribute]
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, Network.StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            // FromJson assigns mGameResult through its out parameter even when it returns false,
            // so after a failed parse the field holds whatever FromJson wrote.
            if (!JsonHelper.FromJson<GameResultData>(data, out mGameResult, Network.EncodedStrings.Get(11760)))
            {
                return false;
            }
            return true;
        }
    }
}

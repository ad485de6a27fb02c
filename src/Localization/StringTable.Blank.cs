/*
 * Gives every StringTable cache slot an empty string in the static constructor, then exposes one
 * accessor per slot from 388 to 982. Each accessor returns its slot, or, if the slot is null, the
 * result of DecodeAndCache for the same index. The constructor finishes before any accessor can
 * run, so the slots start non-null. Each accessor then returns its slot's value directly while
 * that value stays in place.
 */
namespace Localization;

// The second part of StringTable. The owner's string data is not in this source, so every
// entry, these and the GetText ones alike, reads blank (string.Empty).
internal partial class StringTable
{
    /// <summary>
    /// The runtime runs this once, after any static field initializers and before the first use of
    /// any static member. The array assigned here is therefore the one every accessor reads.
    /// </summary>
    static StringTable()
    {
        // 983 slots cover indices 0 through 982, the highest index any accessor here reads. An
        // accessor for a higher index would throw IndexOutOfRangeException unless this size grows
        // with it.
        Cache = new string[983];
        // Every slot is filled, not only those from 388 up, so no index below 983 starts out null.
        for (int i = 0; i < Cache.Length; i++)
            Cache[i] = string.Empty;
    }

    /// <summary>
    /// Each accessor reads the slot whose number is in its name; CachedString388 reads Cache[388].
    /// Keep the name and the index in step, because a mismatch returns another entry without any
    /// error.
    /// </summary>
    public static string CachedString388()
    {
        // The ?? operator returns its left side for any non-null value, including string.Empty, so
        // a blank slot comes back as is. Only a null slot passes the call to DecodeAndCache, with
        // the same index and two zeros.
        return Cache[388] ?? DecodeAndCache(388, 0, 0);
    }

    public static string CachedString389()
    {
        return Cache[389] ?? DecodeAndCache(389, 0, 0);
    }

    public static string CachedString390()
    {
        return Cache[390] ?? DecodeAndCache(390, 0, 0);
    }

    public static string CachedString391()
    {
        return Cache[391] ?? DecodeAndCache(391, 0, 0);
    }

    public static string CachedString392()
    {
        return Cache[392] ?? DecodeAndCache(392, 0, 0);
    }

    public static string CachedString393()
    {
        return Cache[393] ?? DecodeAndCache(393, 0, 0);
    }

    public static string CachedString394()
    {
        return Cache[394] ?? DecodeAndCache(394, 0, 0);
    }

    public static string CachedString395()
    {
        return Cache[395] ?? DecodeAndCache(395, 0, 0);
    }

    public static string CachedString396()
    {
        return Cache[396] ?? DecodeAndCache(396, 0, 0);
    }

    public static string CachedString397()
    {
        return Cache[397] ?? DecodeAndCache(397, 0, 0);
    }

    public static string CachedString398()
    {
        return Cache[398] ?? DecodeAndCache(398, 0, 0);
    }

    public static string CachedString399()
    {
        return Cache[399] ?? DecodeAndCache(399, 0, 0);
    }

    public static string CachedString400()
    {
        return Cache[400] ?? DecodeAndCache(400, 0, 0);
    }

    public static string CachedString401()
    {
        return Cache[401] ?? DecodeAndCache(401, 0, 0);
    }

    public static string CachedString402()
    {
        return Cache[402] ?? DecodeAndCache(402, 0, 0);
    }

    public static string CachedString403()
    {
        return Cache[403] ?? DecodeAndCache(403, 0, 0);
    }

    public static string CachedString404()
    {
        return Cache[404] ?? DecodeAndCache(404, 0, 0);
    }

    public static string CachedString405()
    {
        return Cache[405] ?? DecodeAndCache(405, 0, 0);
    }

    public static string CachedString406()
    {
        return Cache[406] ?? DecodeAndCache(406, 0, 0);
    }

    public static string CachedString407()
    {
        return Cache[407] ?? DecodeAndCache(407, 0, 0);
    }

    public static string CachedString408()
    {
        return Cache[408] ?? DecodeAndCache(408, 0, 0);
    }

    public static string CachedString409()
    {
        return Cache[409] ?? DecodeAndCache(409, 0, 0);
    }

    public static string CachedString410()
    {
        return Cache[410] ?? DecodeAndCache(410, 0, 0);
    }

    public static string CachedString411()
    {
        return Cache[411] ?? DecodeAndCache(411, 0, 0);
    }

    public static string CachedString412()
    {
        return Cache[412] ?? DecodeAndCache(412, 0, 0);
    }

    public static string CachedString413()
    {
        return Cache[413] ?? DecodeAndCache(413, 0, 0);
    }

    public static string CachedString414()
    {
        return Cache[414] ?? DecodeAndCache(414, 0, 0);
    }

    public static string CachedString415()
    {
        return Cache[415] ?? DecodeAndCache(415, 0, 0);
    }

    public static string CachedString416()
    {
        return Cache[416] ?? DecodeAndCache(416, 0, 0);
    }

    public static string CachedString417()
    {
        return Cache[417] ?? DecodeAndCache(417, 0, 0);
    }

    public static string CachedString418()
    {
        return Cache[418] ?? DecodeAndCache(418, 0, 0);
    }

    public static string CachedString419()
    {
        return Cache[419] ?? DecodeAndCache(419, 0, 0);
    }

    public static string CachedString420()
    {
        return Cache[420] ?? DecodeAndCache(420, 0, 0);
    }

    public static string CachedString421()
    {
        return Cache[421] ?? DecodeAndCache(421, 0, 0);
    }

    public static string CachedString422()
    {
        return Cache[422] ?? DecodeAndCache(422, 0, 0);
    }

    public static string CachedString423()
    {
        return Cache[423] ?? DecodeAndCache(423, 0, 0);
    }

    /// <summary>
    /// The array reference does not change once the static constructor finishes, and reading one
    /// string element is a single reference load. Concurrent calls to these accessors therefore
    /// read without a lock.
    /// </summary>
    public static string CachedString424()
    {
        return Cache[424] ?? DecodeAndCache(424, 0, 0);
    }

    public static string CachedString425()
    {
        return Cache[425] ?? DecodeAndCache(425, 0, 0);
    }

    public static string CachedString426()
    {
        return Cache[426] ?? DecodeAndCache(426, 0, 0);
    }

    public static string CachedString427()
    {
        return Cache[427] ?? DecodeAndCache(427, 0, 0);
    }

    public static string CachedString428()
    {
        return Cache[428] ?? DecodeAndCache(428, 0, 0);
    }

    public static string CachedString429()
    {
        return Cache[429] ?? DecodeAndCache(429, 0, 0);
    }

    public static string CachedString430()
    {
        return Cache[430] ?? DecodeAndCache(430, 0, 0);
    }

    public static string CachedString431()
    {
        return Cache[431] ?? DecodeAndCache(431, 0, 0);
    }

    public static string CachedString432()
    {
        return Cache[432] ?? DecodeAndCache(432, 0, 0);
    }

    public static string CachedString433()
    {
        return Cache[433] ?? DecodeAndCache(433, 0, 0);
    }

    public static string CachedString434()
    {
        return Cache[434] ?? DecodeAndCache(434, 0, 0);
    }

    public static string CachedString435()
    {
        return Cache[435] ?? DecodeAndCache(435, 0, 0);
    }

    public static string CachedString436()
    {
        return Cache[436] ?? DecodeAndCache(436, 0, 0);
    }

    public static string CachedString437()
    {
        return Cache[437] ?? DecodeAndCache(437, 0, 0);
    }

    public static string CachedString438()
    {
        return Cache[438] ?? DecodeAndCache(438, 0, 0);
    }

    public static string CachedString439()
    {
        return Cache[439] ?? DecodeAndCache(439, 0, 0);
    }

    public static string CachedString440()
    {
        return Cache[440] ?? DecodeAndCache(440, 0, 0);
    }

    public static string CachedString441()
    {
        return Cache[441] ?? DecodeAndCache(441, 0, 0);
    }

    public static string CachedString442()
    {
        return Cache[442] ?? DecodeAndCache(442, 0, 0);
    }

    public static string CachedString443()
    {
        return Cache[443] ?? DecodeAndCache(443, 0, 0);
    }

    public static string CachedString444()
    {
        return Cache[444] ?? DecodeAndCache(444, 0, 0);
    }

    public static string CachedString445()
    {
        return Cache[445] ?? DecodeAndCache(445, 0, 0);
    }

    public static string CachedString446()
    {
        return Cache[446] ?? DecodeAndCache(446, 0, 0);
    }

    public static string CachedString447()
    {
        return Cache[447] ?? DecodeAndCache(447, 0, 0);
    }

    public static string CachedString448()
    {
        return Cache[448] ?? DecodeAndCache(448, 0, 0);
    }

    public static string CachedString449()
    {
        return Cache[449] ?? DecodeAndCache(449, 0, 0);
    }

    public static string CachedString450()
    {
        return Cache[450] ?? DecodeAndCache(450, 0, 0);
    }

    public static string CachedString451()
    {
        return Cache[451] ?? DecodeAndCache(451, 0, 0);
    }

    public static string CachedString452()
    {
        return Cache[452] ?? DecodeAndCache(452, 0, 0);
    }

    public static string CachedString453()
    {
        return Cache[453] ?? DecodeAndCache(453, 0, 0);
    }

    public static string CachedString454()
    {
        return Cache[454] ?? DecodeAndCache(454, 0, 0);
    }

    public static string CachedString455()
    {
        return Cache[455] ?? DecodeAndCache(455, 0, 0);
    }

    public static string CachedString456()
    {
        return Cache[456] ?? DecodeAndCache(456, 0, 0);
    }

    public static string CachedString457()
    {
        return Cache[457] ?? DecodeAndCache(457, 0, 0);
    }

    public static string CachedString458()
    {
        return Cache[458] ?? DecodeAndCache(458, 0, 0);
    }

    public static string CachedString459()
    {
        return Cache[459] ?? DecodeAndCache(459, 0, 0);
    }

    public static string CachedString460()
    {
        return Cache[460] ?? DecodeAndCache(460, 0, 0);
    }

    public static string CachedString461()
    {
        return Cache[461] ?? DecodeAndCache(461, 0, 0);
    }

    public static string CachedString462()
    {
        return Cache[462] ?? DecodeAndCache(462, 0, 0);
    }

    public static string CachedString463()
    {
        return Cache[463] ?? DecodeAndCache(463, 0, 0);
    }

    public static string CachedString464()
    {
        return Cache[464] ?? DecodeAndCache(464, 0, 0);
    }

    public static string CachedString465()
    {
        return Cache[465] ?? DecodeAndCache(465, 0, 0);
    }

    public static string CachedString466()
    {
        return Cache[466] ?? DecodeAndCache(466, 0, 0);
    }

    public static string CachedString467()
    {
        return Cache[467] ?? DecodeAndCache(467, 0, 0);
    }

    public static string CachedString468()
    {
        return Cache[468] ?? DecodeAndCache(468, 0, 0);
    }

    public static string CachedString469()
    {
        return Cache[469] ?? DecodeAndCache(469, 0, 0);
    }

    public static string CachedString470()
    {
        return Cache[470] ?? DecodeAndCache(470, 0, 0);
    }

    public static string CachedString471()
    {
        return Cache[471] ?? DecodeAndCache(471, 0, 0);
    }

    public static string CachedString472()
    {
        return Cache[472] ?? DecodeAndCache(472, 0, 0);
    }

    public static string CachedString473()
    {
        return Cache[473] ?? DecodeAndCache(473, 0, 0);
    }

    public static string CachedString474()
    {
        return Cache[474] ?? DecodeAndCache(474, 0, 0);
    }

    public static string CachedString475()
    {
        return Cache[475] ?? DecodeAndCache(475, 0, 0);
    }

    public static string CachedString476()
    {
        return Cache[476] ?? DecodeAndCache(476, 0, 0);
    }

    public static string CachedString477()
    {
        return Cache[477] ?? DecodeAndCache(477, 0, 0);
    }

    public static string CachedString478()
    {
        return Cache[478] ?? DecodeAndCache(478, 0, 0);
    }

    public static string CachedString479()
    {
        return Cache[479] ?? DecodeAndCache(479, 0, 0);
    }

    public static string CachedString480()
    {
        return Cache[480] ?? DecodeAndCache(480, 0, 0);
    }

    public static string CachedString481()
    {
        return Cache[481] ?? DecodeAndCache(481, 0, 0);
    }

    public static string CachedString482()
    {
        return Cache[482] ?? DecodeAndCache(482, 0, 0);
    }

    public static string CachedString483()
    {
        return Cache[483] ?? DecodeAndCache(483, 0, 0);
    }

    /// <summary>
    /// Every slot holds the same string.Empty instance while the constructor's values stand.
    /// Results from any two accessors then compare equal both by value and by reference.
    /// </summary>
    public static string CachedString484()
    {
        return Cache[484] ?? DecodeAndCache(484, 0, 0);
    }

    public static string CachedString485()
    {
        return Cache[485] ?? DecodeAndCache(485, 0, 0);
    }

    public static string CachedString486()
    {
        return Cache[486] ?? DecodeAndCache(486, 0, 0);
    }

    public static string CachedString487()
    {
        return Cache[487] ?? DecodeAndCache(487, 0, 0);
    }

    public static string CachedString488()
    {
        return Cache[488] ?? DecodeAndCache(488, 0, 0);
    }

    public static string CachedString489()
    {
        return Cache[489] ?? DecodeAndCache(489, 0, 0);
    }

    public static string CachedString490()
    {
        return Cache[490] ?? DecodeAndCache(490, 0, 0);
    }

    public static string CachedString491()
    {
        return Cache[491] ?? DecodeAndCache(491, 0, 0);
    }

    public static string CachedString492()
    {
        return Cache[492] ?? DecodeAndCache(492, 0, 0);
    }

    public static string CachedString493()
    {
        return Cache[493] ?? DecodeAndCache(493, 0, 0);
    }

    public static string CachedString494()
    {
        return Cache[494] ?? DecodeAndCache(494, 0, 0);
    }

    public static string CachedString495()
    {
        return Cache[495] ?? DecodeAndCache(495, 0, 0);
    }

    public static string CachedString496()
    {
        return Cache[496] ?? DecodeAndCache(496, 0, 0);
    }

    public static string CachedString497()
    {
        return Cache[497] ?? DecodeAndCache(497, 0, 0);
    }

    public static string CachedString498()
    {
        return Cache[498] ?? DecodeAndCache(498, 0, 0);
    }

    public static string CachedString499()
    {
        return Cache[499] ?? DecodeAndCache(499, 0, 0);
    }

    public static string CachedString500()
    {
        return Cache[500] ?? DecodeAndCache(500, 0, 0);
    }

    public static string CachedString501()
    {
        return Cache[501] ?? DecodeAndCache(501, 0, 0);
    }

    public static string CachedString502()
    {
        return Cache[502] ?? DecodeAndCache(502, 0, 0);
    }

    public static string CachedString503()
    {
        return Cache[503] ?? DecodeAndCache(503, 0, 0);
    }

    public static string CachedString504()
    {
        return Cache[504] ?? DecodeAndCache(504, 0, 0);
    }

    public static string CachedString505()
    {
        return Cache[505] ?? DecodeAndCache(505, 0, 0);
    }

    public static string CachedString506()
    {
        return Cache[506] ?? DecodeAndCache(506, 0, 0);
    }

    public static string CachedString507()
    {
        return Cache[507] ?? DecodeAndCache(507, 0, 0);
    }

    public static string CachedString508()
    {
        return Cache[508] ?? DecodeAndCache(508, 0, 0);
    }

    public static string CachedString509()
    {
        return Cache[509] ?? DecodeAndCache(509, 0, 0);
    }

    public static string CachedString510()
    {
        return Cache[510] ?? DecodeAndCache(510, 0, 0);
    }

    public static string CachedString511()
    {
        return Cache[511] ?? DecodeAndCache(511, 0, 0);
    }

    public static string CachedString512()
    {
        return Cache[512] ?? DecodeAndCache(512, 0, 0);
    }

    public static string CachedString513()
    {
        return Cache[513] ?? DecodeAndCache(513, 0, 0);
    }

    public static string CachedString514()
    {
        return Cache[514] ?? DecodeAndCache(514, 0, 0);
    }

    public static string CachedString515()
    {
        return Cache[515] ?? DecodeAndCache(515, 0, 0);
    }

    public static string CachedString516()
    {
        return Cache[516] ?? DecodeAndCache(516, 0, 0);
    }

    public static string CachedString517()
    {
        return Cache[517] ?? DecodeAndCache(517, 0, 0);
    }

    public static string CachedString518()
    {
        return Cache[518] ?? DecodeAndCache(518, 0, 0);
    }

    public static string CachedString519()
    {
        return Cache[519] ?? DecodeAndCache(519, 0, 0);
    }

    public static string CachedString520()
    {
        return Cache[520] ?? DecodeAndCache(520, 0, 0);
    }

    public static string CachedString521()
    {
        return Cache[521] ?? DecodeAndCache(521, 0, 0);
    }

    public static string CachedString522()
    {
        return Cache[522] ?? DecodeAndCache(522, 0, 0);
    }

    public static string CachedString523()
    {
        return Cache[523] ?? DecodeAndCache(523, 0, 0);
    }

    public static string CachedString524()
    {
        return Cache[524] ?? DecodeAndCache(524, 0, 0);
    }

    public static string CachedString525()
    {
        return Cache[525] ?? DecodeAndCache(525, 0, 0);
    }

    public static string CachedString526()
    {
        return Cache[526] ?? DecodeAndCache(526, 0, 0);
    }

    public static string CachedString527()
    {
        return Cache[527] ?? DecodeAndCache(527, 0, 0);
    }

    public static string CachedString528()
    {
        return Cache[528] ?? DecodeAndCache(528, 0, 0);
    }

    public static string CachedString529()
    {
        return Cache[529] ?? DecodeAndCache(529, 0, 0);
    }

    public static string CachedString530()
    {
        return Cache[530] ?? DecodeAndCache(530, 0, 0);
    }

    public static string CachedString531()
    {
        return Cache[531] ?? DecodeAndCache(531, 0, 0);
    }

    public static string CachedString532()
    {
        return Cache[532] ?? DecodeAndCache(532, 0, 0);
    }

    public static string CachedString533()
    {
        return Cache[533] ?? DecodeAndCache(533, 0, 0);
    }

    public static string CachedString534()
    {
        return Cache[534] ?? DecodeAndCache(534, 0, 0);
    }

    public static string CachedString535()
    {
        return Cache[535] ?? DecodeAndCache(535, 0, 0);
    }

    public static string CachedString536()
    {
        return Cache[536] ?? DecodeAndCache(536, 0, 0);
    }

    public static string CachedString537()
    {
        return Cache[537] ?? DecodeAndCache(537, 0, 0);
    }

    public static string CachedString538()
    {
        return Cache[538] ?? DecodeAndCache(538, 0, 0);
    }

    public static string CachedString539()
    {
        return Cache[539] ?? DecodeAndCache(539, 0, 0);
    }

    public static string CachedString540()
    {
        return Cache[540] ?? DecodeAndCache(540, 0, 0);
    }

    public static string CachedString541()
    {
        return Cache[541] ?? DecodeAndCache(541, 0, 0);
    }

    public static string CachedString542()
    {
        return Cache[542] ?? DecodeAndCache(542, 0, 0);
    }

    public static string CachedString543()
    {
        return Cache[543] ?? DecodeAndCache(543, 0, 0);
    }

    /// <summary>
    /// While the slots hold non-null values, no accessor in this part returns null, so callers need
    /// no null check on these results.
    /// </summary>
    public static string CachedString544()
    {
        return Cache[544] ?? DecodeAndCache(544, 0, 0);
    }

    public static string CachedString545()
    {
        return Cache[545] ?? DecodeAndCache(545, 0, 0);
    }

    public static string CachedString546()
    {
        return Cache[546] ?? DecodeAndCache(546, 0, 0);
    }

    public static string CachedString547()
    {
        return Cache[547] ?? DecodeAndCache(547, 0, 0);
    }

    public static string CachedString548()
    {
        return Cache[548] ?? DecodeAndCache(548, 0, 0);
    }

    public static string CachedString549()
    {
        return Cache[549] ?? DecodeAndCache(549, 0, 0);
    }

    public static string CachedString550()
    {
        return Cache[550] ?? DecodeAndCache(550, 0, 0);
    }

    public static string CachedString551()
    {
        return Cache[551] ?? DecodeAndCache(551, 0, 0);
    }

    public static string CachedString552()
    {
        return Cache[552] ?? DecodeAndCache(552, 0, 0);
    }

    public static string CachedString553()
    {
        return Cache[553] ?? DecodeAndCache(553, 0, 0);
    }

    public static string CachedString554()
    {
        return Cache[554] ?? DecodeAndCache(554, 0, 0);
    }

    public static string CachedString555()
    {
        return Cache[555] ?? DecodeAndCache(555, 0, 0);
    }

    public static string CachedString556()
    {
        return Cache[556] ?? DecodeAndCache(556, 0, 0);
    }

    public static string CachedString557()
    {
        return Cache[557] ?? DecodeAndCache(557, 0, 0);
    }

    public static string CachedString558()
    {
        return Cache[558] ?? DecodeAndCache(558, 0, 0);
    }

    public static string CachedString559()
    {
        return Cache[559] ?? DecodeAndCache(559, 0, 0);
    }

    public static string CachedString560()
    {
        return Cache[560] ?? DecodeAndCache(560, 0, 0);
    }

    public static string CachedString561()
    {
        return Cache[561] ?? DecodeAndCache(561, 0, 0);
    }

    public static string CachedString562()
    {
        return Cache[562] ?? DecodeAndCache(562, 0, 0);
    }

    public static string CachedString563()
    {
        return Cache[563] ?? DecodeAndCache(563, 0, 0);
    }

    public static string CachedString564()
    {
        return Cache[564] ?? DecodeAndCache(564, 0, 0);
    }

    public static string CachedString565()
    {
        return Cache[565] ?? DecodeAndCache(565, 0, 0);
    }

    public static string CachedString566()
    {
        return Cache[566] ?? DecodeAndCache(566, 0, 0);
    }

    public static string CachedString567()
    {
        return Cache[567] ?? DecodeAndCache(567, 0, 0);
    }

    public static string CachedString568()
    {
        return Cache[568] ?? DecodeAndCache(568, 0, 0);
    }

    public static string CachedString569()
    {
        return Cache[569] ?? DecodeAndCache(569, 0, 0);
    }

    public static string CachedString570()
    {
        return Cache[570] ?? DecodeAndCache(570, 0, 0);
    }

    public static string CachedString571()
    {
        return Cache[571] ?? DecodeAndCache(571, 0, 0);
    }

    public static string CachedString572()
    {
        return Cache[572] ?? DecodeAndCache(572, 0, 0);
    }

    public static string CachedString573()
    {
        return Cache[573] ?? DecodeAndCache(573, 0, 0);
    }

    public static string CachedString574()
    {
        return Cache[574] ?? DecodeAndCache(574, 0, 0);
    }

    public static string CachedString575()
    {
        return Cache[575] ?? DecodeAndCache(575, 0, 0);
    }

    public static string CachedString576()
    {
        return Cache[576] ?? DecodeAndCache(576, 0, 0);
    }

    public static string CachedString577()
    {
        return Cache[577] ?? DecodeAndCache(577, 0, 0);
    }

    public static string CachedString578()
    {
        return Cache[578] ?? DecodeAndCache(578, 0, 0);
    }

    public static string CachedString579()
    {
        return Cache[579] ?? DecodeAndCache(579, 0, 0);
    }

    public static string CachedString580()
    {
        return Cache[580] ?? DecodeAndCache(580, 0, 0);
    }

    public static string CachedString581()
    {
        return Cache[581] ?? DecodeAndCache(581, 0, 0);
    }

    public static string CachedString582()
    {
        return Cache[582] ?? DecodeAndCache(582, 0, 0);
    }

    public static string CachedString583()
    {
        return Cache[583] ?? DecodeAndCache(583, 0, 0);
    }

    public static string CachedString584()
    {
        return Cache[584] ?? DecodeAndCache(584, 0, 0);
    }

    public static string CachedString585()
    {
        return Cache[585] ?? DecodeAndCache(585, 0, 0);
    }

    public static string CachedString586()
    {
        return Cache[586] ?? DecodeAndCache(586, 0, 0);
    }

    public static string CachedString587()
    {
        return Cache[587] ?? DecodeAndCache(587, 0, 0);
    }

    public static string CachedString588()
    {
        return Cache[588] ?? DecodeAndCache(588, 0, 0);
    }

    public static string CachedString589()
    {
        return Cache[589] ?? DecodeAndCache(589, 0, 0);
    }

    public static string CachedString590()
    {
        return Cache[590] ?? DecodeAndCache(590, 0, 0);
    }

    public static string CachedString591()
    {
        return Cache[591] ?? DecodeAndCache(591, 0, 0);
    }

    public static string CachedString592()
    {
        return Cache[592] ?? DecodeAndCache(592, 0, 0);
    }

    public static string CachedString593()
    {
        return Cache[593] ?? DecodeAndCache(593, 0, 0);
    }

    public static string CachedString594()
    {
        return Cache[594] ?? DecodeAndCache(594, 0, 0);
    }

    public static string CachedString595()
    {
        return Cache[595] ?? DecodeAndCache(595, 0, 0);
    }

    public static string CachedString596()
    {
        return Cache[596] ?? DecodeAndCache(596, 0, 0);
    }

    public static string CachedString597()
    {
        return Cache[597] ?? DecodeAndCache(597, 0, 0);
    }

    public static string CachedString598()
    {
        return Cache[598] ?? DecodeAndCache(598, 0, 0);
    }

    public static string CachedString599()
    {
        return Cache[599] ?? DecodeAndCache(599, 0, 0);
    }

    public static string CachedString600()
    {
        return Cache[600] ?? DecodeAndCache(600, 0, 0);
    }

    public static string CachedString601()
    {
        return Cache[601] ?? DecodeAndCache(601, 0, 0);
    }

    public static string CachedString602()
    {
        return Cache[602] ?? DecodeAndCache(602, 0, 0);
    }

    public static string CachedString603()
    {
        return Cache[603] ?? DecodeAndCache(603, 0, 0);
    }

    /// <summary>
    /// Each call costs one array read and one null test when the slot is filled; the DecodeAndCache
    /// path runs only for a null slot.
    /// </summary>
    public static string CachedString604()
    {
        return Cache[604] ?? DecodeAndCache(604, 0, 0);
    }

    public static string CachedString605()
    {
        return Cache[605] ?? DecodeAndCache(605, 0, 0);
    }

    public static string CachedString606()
    {
        return Cache[606] ?? DecodeAndCache(606, 0, 0);
    }

    public static string CachedString607()
    {
        return Cache[607] ?? DecodeAndCache(607, 0, 0);
    }

    public static string CachedString608()
    {
        return Cache[608] ?? DecodeAndCache(608, 0, 0);
    }

    public static string CachedString609()
    {
        return Cache[609] ?? DecodeAndCache(609, 0, 0);
    }

    public static string CachedString610()
    {
        return Cache[610] ?? DecodeAndCache(610, 0, 0);
    }

    public static string CachedString611()
    {
        return Cache[611] ?? DecodeAndCache(611, 0, 0);
    }

    public static string CachedString612()
    {
        return Cache[612] ?? DecodeAndCache(612, 0, 0);
    }

    public static string CachedString613()
    {
        return Cache[613] ?? DecodeAndCache(613, 0, 0);
    }

    public static string CachedString614()
    {
        return Cache[614] ?? DecodeAndCache(614, 0, 0);
    }

    public static string CachedString615()
    {
        return Cache[615] ?? DecodeAndCache(615, 0, 0);
    }

    public static string CachedString616()
    {
        return Cache[616] ?? DecodeAndCache(616, 0, 0);
    }

    public static string CachedString617()
    {
        return Cache[617] ?? DecodeAndCache(617, 0, 0);
    }

    public static string CachedString618()
    {
        return Cache[618] ?? DecodeAndCache(618, 0, 0);
    }

    public static string CachedString619()
    {
        return Cache[619] ?? DecodeAndCache(619, 0, 0);
    }

    public static string CachedString620()
    {
        return Cache[620] ?? DecodeAndCache(620, 0, 0);
    }

    public static string CachedString621()
    {
        return Cache[621] ?? DecodeAndCache(621, 0, 0);
    }

    public static string CachedString622()
    {
        return Cache[622] ?? DecodeAndCache(622, 0, 0);
    }

    public static string CachedString623()
    {
        return Cache[623] ?? DecodeAndCache(623, 0, 0);
    }

    public static string CachedString624()
    {
        return Cache[624] ?? DecodeAndCache(624, 0, 0);
    }

    public static string CachedString625()
    {
        return Cache[625] ?? DecodeAndCache(625, 0, 0);
    }

    public static string CachedString626()
    {
        return Cache[626] ?? DecodeAndCache(626, 0, 0);
    }

    public static string CachedString627()
    {
        return Cache[627] ?? DecodeAndCache(627, 0, 0);
    }

    public static string CachedString628()
    {
        return Cache[628] ?? DecodeAndCache(628, 0, 0);
    }

    public static string CachedString629()
    {
        return Cache[629] ?? DecodeAndCache(629, 0, 0);
    }

    public static string CachedString630()
    {
        return Cache[630] ?? DecodeAndCache(630, 0, 0);
    }

    public static string CachedString631()
    {
        return Cache[631] ?? DecodeAndCache(631, 0, 0);
    }

    public static string CachedString632()
    {
        return Cache[632] ?? DecodeAndCache(632, 0, 0);
    }

    public static string CachedString633()
    {
        return Cache[633] ?? DecodeAndCache(633, 0, 0);
    }

    public static string CachedString634()
    {
        return Cache[634] ?? DecodeAndCache(634, 0, 0);
    }

    public static string CachedString635()
    {
        return Cache[635] ?? DecodeAndCache(635, 0, 0);
    }

    public static string CachedString636()
    {
        return Cache[636] ?? DecodeAndCache(636, 0, 0);
    }

    public static string CachedString637()
    {
        return Cache[637] ?? DecodeAndCache(637, 0, 0);
    }

    public static string CachedString638()
    {
        return Cache[638] ?? DecodeAndCache(638, 0, 0);
    }

    public static string CachedString639()
    {
        return Cache[639] ?? DecodeAndCache(639, 0, 0);
    }

    public static string CachedString640()
    {
        return Cache[640] ?? DecodeAndCache(640, 0, 0);
    }

    public static string CachedString641()
    {
        return Cache[641] ?? DecodeAndCache(641, 0, 0);
    }

    public static string CachedString642()
    {
        return Cache[642] ?? DecodeAndCache(642, 0, 0);
    }

    public static string CachedString643()
    {
        return Cache[643] ?? DecodeAndCache(643, 0, 0);
    }

    public static string CachedString644()
    {
        return Cache[644] ?? DecodeAndCache(644, 0, 0);
    }

    public static string CachedString645()
    {
        return Cache[645] ?? DecodeAndCache(645, 0, 0);
    }

    public static string CachedString646()
    {
        return Cache[646] ?? DecodeAndCache(646, 0, 0);
    }

    public static string CachedString647()
    {
        return Cache[647] ?? DecodeAndCache(647, 0, 0);
    }

    public static string CachedString648()
    {
        return Cache[648] ?? DecodeAndCache(648, 0, 0);
    }

    public static string CachedString649()
    {
        return Cache[649] ?? DecodeAndCache(649, 0, 0);
    }

    public static string CachedString650()
    {
        return Cache[650] ?? DecodeAndCache(650, 0, 0);
    }

    public static string CachedString651()
    {
        return Cache[651] ?? DecodeAndCache(651, 0, 0);
    }

    public static string CachedString652()
    {
        return Cache[652] ?? DecodeAndCache(652, 0, 0);
    }

    public static string CachedString653()
    {
        return Cache[653] ?? DecodeAndCache(653, 0, 0);
    }

    public static string CachedString654()
    {
        return Cache[654] ?? DecodeAndCache(654, 0, 0);
    }

    public static string CachedString655()
    {
        return Cache[655] ?? DecodeAndCache(655, 0, 0);
    }

    public static string CachedString656()
    {
        return Cache[656] ?? DecodeAndCache(656, 0, 0);
    }

    public static string CachedString657()
    {
        return Cache[657] ?? DecodeAndCache(657, 0, 0);
    }

    public static string CachedString658()
    {
        return Cache[658] ?? DecodeAndCache(658, 0, 0);
    }

    public static string CachedString659()
    {
        return Cache[659] ?? DecodeAndCache(659, 0, 0);
    }

    public static string CachedString660()
    {
        return Cache[660] ?? DecodeAndCache(660, 0, 0);
    }

    public static string CachedString661()
    {
        return Cache[661] ?? DecodeAndCache(661, 0, 0);
    }

    public static string CachedString662()
    {
        return Cache[662] ?? DecodeAndCache(662, 0, 0);
    }

    public static string CachedString663()
    {
        return Cache[663] ?? DecodeAndCache(663, 0, 0);
    }

    /// <summary>
    /// These methods are public on an internal class, so only code in the same assembly can call
    /// them.
    /// </summary>
    public static string CachedString664()
    {
        return Cache[664] ?? DecodeAndCache(664, 0, 0);
    }

    public static string CachedString665()
    {
        return Cache[665] ?? DecodeAndCache(665, 0, 0);
    }

    public static string CachedString666()
    {
        return Cache[666] ?? DecodeAndCache(666, 0, 0);
    }

    public static string CachedString667()
    {
        return Cache[667] ?? DecodeAndCache(667, 0, 0);
    }

    public static string CachedString668()
    {
        return Cache[668] ?? DecodeAndCache(668, 0, 0);
    }

    public static string CachedString669()
    {
        return Cache[669] ?? DecodeAndCache(669, 0, 0);
    }

    public static string CachedString670()
    {
        return Cache[670] ?? DecodeAndCache(670, 0, 0);
    }

    public static string CachedString671()
    {
        return Cache[671] ?? DecodeAndCache(671, 0, 0);
    }

    public static string CachedString672()
    {
        return Cache[672] ?? DecodeAndCache(672, 0, 0);
    }

    public static string CachedString673()
    {
        return Cache[673] ?? DecodeAndCache(673, 0, 0);
    }

    public static string CachedString674()
    {
        return Cache[674] ?? DecodeAndCache(674, 0, 0);
    }

    public static string CachedString675()
    {
        return Cache[675] ?? DecodeAndCache(675, 0, 0);
    }

    public static string CachedString676()
    {
        return Cache[676] ?? DecodeAndCache(676, 0, 0);
    }

    public static string CachedString677()
    {
        return Cache[677] ?? DecodeAndCache(677, 0, 0);
    }

    public static string CachedString678()
    {
        return Cache[678] ?? DecodeAndCache(678, 0, 0);
    }

    public static string CachedString679()
    {
        return Cache[679] ?? DecodeAndCache(679, 0, 0);
    }

    public static string CachedString680()
    {
        return Cache[680] ?? DecodeAndCache(680, 0, 0);
    }

    public static string CachedString681()
    {
        return Cache[681] ?? DecodeAndCache(681, 0, 0);
    }

    public static string CachedString682()
    {
        return Cache[682] ?? DecodeAndCache(682, 0, 0);
    }

    public static string CachedString683()
    {
        return Cache[683] ?? DecodeAndCache(683, 0, 0);
    }

    public static string CachedString684()
    {
        return Cache[684] ?? DecodeAndCache(684, 0, 0);
    }

    public static string CachedString685()
    {
        return Cache[685] ?? DecodeAndCache(685, 0, 0);
    }

    public static string CachedString686()
    {
        return Cache[686] ?? DecodeAndCache(686, 0, 0);
    }

    public static string CachedString687()
    {
        return Cache[687] ?? DecodeAndCache(687, 0, 0);
    }

    public static string CachedString688()
    {
        return Cache[688] ?? DecodeAndCache(688, 0, 0);
    }

    public static string CachedString689()
    {
        return Cache[689] ?? DecodeAndCache(689, 0, 0);
    }

    public static string CachedString690()
    {
        return Cache[690] ?? DecodeAndCache(690, 0, 0);
    }

    public static string CachedString691()
    {
        return Cache[691] ?? DecodeAndCache(691, 0, 0);
    }

    public static string CachedString692()
    {
        return Cache[692] ?? DecodeAndCache(692, 0, 0);
    }

    public static string CachedString693()
    {
        return Cache[693] ?? DecodeAndCache(693, 0, 0);
    }

    public static string CachedString694()
    {
        return Cache[694] ?? DecodeAndCache(694, 0, 0);
    }

    public static string CachedString695()
    {
        return Cache[695] ?? DecodeAndCache(695, 0, 0);
    }

    public static string CachedString696()
    {
        return Cache[696] ?? DecodeAndCache(696, 0, 0);
    }

    public static string CachedString697()
    {
        return Cache[697] ?? DecodeAndCache(697, 0, 0);
    }

    public static string CachedString698()
    {
        return Cache[698] ?? DecodeAndCache(698, 0, 0);
    }

    public static string CachedString699()
    {
        return Cache[699] ?? DecodeAndCache(699, 0, 0);
    }

    public static string CachedString700()
    {
        return Cache[700] ?? DecodeAndCache(700, 0, 0);
    }

    public static string CachedString701()
    {
        return Cache[701] ?? DecodeAndCache(701, 0, 0);
    }

    public static string CachedString702()
    {
        return Cache[702] ?? DecodeAndCache(702, 0, 0);
    }

    public static string CachedString703()
    {
        return Cache[703] ?? DecodeAndCache(703, 0, 0);
    }

    public static string CachedString704()
    {
        return Cache[704] ?? DecodeAndCache(704, 0, 0);
    }

    public static string CachedString705()
    {
        return Cache[705] ?? DecodeAndCache(705, 0, 0);
    }

    public static string CachedString706()
    {
        return Cache[706] ?? DecodeAndCache(706, 0, 0);
    }

    public static string CachedString707()
    {
        return Cache[707] ?? DecodeAndCache(707, 0, 0);
    }

    public static string CachedString709()
    {
        return Cache[709] ?? DecodeAndCache(709, 0, 0);
    }

    public static string CachedString710()
    {
        return Cache[710] ?? DecodeAndCache(710, 0, 0);
    }

    public static string CachedString711()
    {
        return Cache[711] ?? DecodeAndCache(711, 0, 0);
    }

    public static string CachedString712()
    {
        return Cache[712] ?? DecodeAndCache(712, 0, 0);
    }

    public static string CachedString713()
    {
        return Cache[713] ?? DecodeAndCache(713, 0, 0);
    }

    public static string CachedString714()
    {
        return Cache[714] ?? DecodeAndCache(714, 0, 0);
    }

    public static string CachedString715()
    {
        return Cache[715] ?? DecodeAndCache(715, 0, 0);
    }

    public static string CachedString716()
    {
        return Cache[716] ?? DecodeAndCache(716, 0, 0);
    }

    public static string CachedString717()
    {
        return Cache[717] ?? DecodeAndCache(717, 0, 0);
    }

    public static string CachedString718()
    {
        return Cache[718] ?? DecodeAndCache(718, 0, 0);
    }

    public static string CachedString719()
    {
        return Cache[719] ?? DecodeAndCache(719, 0, 0);
    }

    public static string CachedString720()
    {
        return Cache[720] ?? DecodeAndCache(720, 0, 0);
    }

    public static string CachedString721()
    {
        return Cache[721] ?? DecodeAndCache(721, 0, 0);
    }

    public static string CachedString722()
    {
        return Cache[722] ?? DecodeAndCache(722, 0, 0);
    }

    public static string CachedString723()
    {
        return Cache[723] ?? DecodeAndCache(723, 0, 0);
    }

    public static string CachedString724()
    {
        return Cache[724] ?? DecodeAndCache(724, 0, 0);
    }

    public static string CachedString725()
    {
        return Cache[725] ?? DecodeAndCache(725, 0, 0);
    }

    public static string CachedString726()
    {
        return Cache[726] ?? DecodeAndCache(726, 0, 0);
    }

    public static string CachedString727()
    {
        return Cache[727] ?? DecodeAndCache(727, 0, 0);
    }

    public static string CachedString728()
    {
        return Cache[728] ?? DecodeAndCache(728, 0, 0);
    }

    public static string CachedString729()
    {
        return Cache[729] ?? DecodeAndCache(729, 0, 0);
    }

    public static string CachedString730()
    {
        return Cache[730] ?? DecodeAndCache(730, 0, 0);
    }

    public static string CachedString731()
    {
        return Cache[731] ?? DecodeAndCache(731, 0, 0);
    }

    public static string CachedString732()
    {
        return Cache[732] ?? DecodeAndCache(732, 0, 0);
    }

    public static string CachedString733()
    {
        return Cache[733] ?? DecodeAndCache(733, 0, 0);
    }

    public static string CachedString734()
    {
        return Cache[734] ?? DecodeAndCache(734, 0, 0);
    }

    public static string CachedString735()
    {
        return Cache[735] ?? DecodeAndCache(735, 0, 0);
    }

    public static string CachedString736()
    {
        return Cache[736] ?? DecodeAndCache(736, 0, 0);
    }

    public static string CachedString737()
    {
        return Cache[737] ?? DecodeAndCache(737, 0, 0);
    }

    public static string CachedString738()
    {
        return Cache[738] ?? DecodeAndCache(738, 0, 0);
    }

    public static string CachedString739()
    {
        return Cache[739] ?? DecodeAndCache(739, 0, 0);
    }

    public static string CachedString740()
    {
        return Cache[740] ?? DecodeAndCache(740, 0, 0);
    }

    public static string CachedString741()
    {
        return Cache[741] ?? DecodeAndCache(741, 0, 0);
    }

    public static string CachedString742()
    {
        return Cache[742] ?? DecodeAndCache(742, 0, 0);
    }

    public static string CachedString743()
    {
        return Cache[743] ?? DecodeAndCache(743, 0, 0);
    }

    public static string CachedString744()
    {
        return Cache[744] ?? DecodeAndCache(744, 0, 0);
    }

    public static string CachedString745()
    {
        return Cache[745] ?? DecodeAndCache(745, 0, 0);
    }

    public static string CachedString746()
    {
        return Cache[746] ?? DecodeAndCache(746, 0, 0);
    }

    public static string CachedString747()
    {
        return Cache[747] ?? DecodeAndCache(747, 0, 0);
    }

    public static string CachedString748()
    {
        return Cache[748] ?? DecodeAndCache(748, 0, 0);
    }

    public static string CachedString749()
    {
        return Cache[749] ?? DecodeAndCache(749, 0, 0);
    }

    public static string CachedString750()
    {
        return Cache[750] ?? DecodeAndCache(750, 0, 0);
    }

    public static string CachedString751()
    {
        return Cache[751] ?? DecodeAndCache(751, 0, 0);
    }

    public static string CachedString752()
    {
        return Cache[752] ?? DecodeAndCache(752, 0, 0);
    }

    public static string CachedString753()
    {
        return Cache[753] ?? DecodeAndCache(753, 0, 0);
    }

    public static string CachedString754()
    {
        return Cache[754] ?? DecodeAndCache(754, 0, 0);
    }

    public static string CachedString755()
    {
        return Cache[755] ?? DecodeAndCache(755, 0, 0);
    }

    public static string CachedString756()
    {
        return Cache[756] ?? DecodeAndCache(756, 0, 0);
    }

    public static string CachedString757()
    {
        return Cache[757] ?? DecodeAndCache(757, 0, 0);
    }

    public static string CachedString758()
    {
        return Cache[758] ?? DecodeAndCache(758, 0, 0);
    }

    public static string CachedString759()
    {
        return Cache[759] ?? DecodeAndCache(759, 0, 0);
    }

    public static string CachedString760()
    {
        return Cache[760] ?? DecodeAndCache(760, 0, 0);
    }

    public static string CachedString761()
    {
        return Cache[761] ?? DecodeAndCache(761, 0, 0);
    }

    public static string CachedString762()
    {
        return Cache[762] ?? DecodeAndCache(762, 0, 0);
    }

    public static string CachedString763()
    {
        return Cache[763] ?? DecodeAndCache(763, 0, 0);
    }

    public static string CachedString764()
    {
        return Cache[764] ?? DecodeAndCache(764, 0, 0);
    }

    public static string CachedString765()
    {
        return Cache[765] ?? DecodeAndCache(765, 0, 0);
    }

    public static string CachedString766()
    {
        return Cache[766] ?? DecodeAndCache(766, 0, 0);
    }

    public static string CachedString767()
    {
        return Cache[767] ?? DecodeAndCache(767, 0, 0);
    }

    public static string CachedString768()
    {
        return Cache[768] ?? DecodeAndCache(768, 0, 0);
    }

    public static string CachedString769()
    {
        return Cache[769] ?? DecodeAndCache(769, 0, 0);
    }

    public static string CachedString770()
    {
        return Cache[770] ?? DecodeAndCache(770, 0, 0);
    }

    public static string CachedString771()
    {
        return Cache[771] ?? DecodeAndCache(771, 0, 0);
    }

    public static string CachedString772()
    {
        return Cache[772] ?? DecodeAndCache(772, 0, 0);
    }

    /// <summary>
    /// From here on the accessors are named LoadString instead of CachedString. The body is the
    /// same cache read with the same fallback, so the two groups behave alike.
    /// </summary>
    public static string LoadString773()
    {
        return Cache[773] ?? DecodeAndCache(773, 0, 0);
    }

    public static string LoadString774()
    {
        return Cache[774] ?? DecodeAndCache(774, 0, 0);
    }

    public static string LoadString775()
    {
        return Cache[775] ?? DecodeAndCache(775, 0, 0);
    }

    public static string LoadString776()
    {
        return Cache[776] ?? DecodeAndCache(776, 0, 0);
    }

    public static string LoadString777()
    {
        return Cache[777] ?? DecodeAndCache(777, 0, 0);
    }

    public static string LoadString778()
    {
        return Cache[778] ?? DecodeAndCache(778, 0, 0);
    }

    public static string LoadString779()
    {
        return Cache[779] ?? DecodeAndCache(779, 0, 0);
    }

    public static string LoadString780()
    {
        return Cache[780] ?? DecodeAndCache(780, 0, 0);
    }

    public static string LoadString781()
    {
        return Cache[781] ?? DecodeAndCache(781, 0, 0);
    }

    public static string LoadString782()
    {
        return Cache[782] ?? DecodeAndCache(782, 0, 0);
    }

    public static string LoadString783()
    {
        return Cache[783] ?? DecodeAndCache(783, 0, 0);
    }

    public static string LoadString784()
    {
        return Cache[784] ?? DecodeAndCache(784, 0, 0);
    }

    public static string LoadString785()
    {
        return Cache[785] ?? DecodeAndCache(785, 0, 0);
    }

    public static string LoadString786()
    {
        return Cache[786] ?? DecodeAndCache(786, 0, 0);
    }

    public static string LoadString787()
    {
        return Cache[787] ?? DecodeAndCache(787, 0, 0);
    }

    public static string LoadString788()
    {
        return Cache[788] ?? DecodeAndCache(788, 0, 0);
    }

    public static string LoadString789()
    {
        return Cache[789] ?? DecodeAndCache(789, 0, 0);
    }

    public static string LoadString790()
    {
        return Cache[790] ?? DecodeAndCache(790, 0, 0);
    }

    public static string LoadString791()
    {
        return Cache[791] ?? DecodeAndCache(791, 0, 0);
    }

    public static string LoadString792()
    {
        return Cache[792] ?? DecodeAndCache(792, 0, 0);
    }

    public static string LoadString793()
    {
        return Cache[793] ?? DecodeAndCache(793, 0, 0);
    }

    public static string LoadString794()
    {
        return Cache[794] ?? DecodeAndCache(794, 0, 0);
    }

    public static string LoadString795()
    {
        return Cache[795] ?? DecodeAndCache(795, 0, 0);
    }

    public static string LoadString796()
    {
        return Cache[796] ?? DecodeAndCache(796, 0, 0);
    }

    public static string LoadString797()
    {
        return Cache[797] ?? DecodeAndCache(797, 0, 0);
    }

    public static string LoadString798()
    {
        return Cache[798] ?? DecodeAndCache(798, 0, 0);
    }

    public static string LoadString799()
    {
        return Cache[799] ?? DecodeAndCache(799, 0, 0);
    }

    public static string LoadString800()
    {
        return Cache[800] ?? DecodeAndCache(800, 0, 0);
    }

    public static string LoadString801()
    {
        return Cache[801] ?? DecodeAndCache(801, 0, 0);
    }

    public static string LoadString802()
    {
        return Cache[802] ?? DecodeAndCache(802, 0, 0);
    }

    public static string LoadString803()
    {
        return Cache[803] ?? DecodeAndCache(803, 0, 0);
    }

    public static string LoadString804()
    {
        return Cache[804] ?? DecodeAndCache(804, 0, 0);
    }

    public static string LoadString805()
    {
        return Cache[805] ?? DecodeAndCache(805, 0, 0);
    }

    public static string LoadString806()
    {
        return Cache[806] ?? DecodeAndCache(806, 0, 0);
    }

    public static string LoadString807()
    {
        return Cache[807] ?? DecodeAndCache(807, 0, 0);
    }

    public static string LoadString808()
    {
        return Cache[808] ?? DecodeAndCache(808, 0, 0);
    }

    public static string LoadString809()
    {
        return Cache[809] ?? DecodeAndCache(809, 0, 0);
    }

    public static string LoadString810()
    {
        return Cache[810] ?? DecodeAndCache(810, 0, 0);
    }

    public static string LoadString811()
    {
        return Cache[811] ?? DecodeAndCache(811, 0, 0);
    }

    public static string LoadString812()
    {
        return Cache[812] ?? DecodeAndCache(812, 0, 0);
    }

    public static string LoadString813()
    {
        return Cache[813] ?? DecodeAndCache(813, 0, 0);
    }

    public static string LoadString814()
    {
        return Cache[814] ?? DecodeAndCache(814, 0, 0);
    }

    public static string LoadString815()
    {
        return Cache[815] ?? DecodeAndCache(815, 0, 0);
    }

    public static string LoadString816()
    {
        return Cache[816] ?? DecodeAndCache(816, 0, 0);
    }

    public static string LoadString817()
    {
        return Cache[817] ?? DecodeAndCache(817, 0, 0);
    }

    public static string LoadString818()
    {
        return Cache[818] ?? DecodeAndCache(818, 0, 0);
    }

    public static string LoadString819()
    {
        return Cache[819] ?? DecodeAndCache(819, 0, 0);
    }

    public static string LoadString820()
    {
        return Cache[820] ?? DecodeAndCache(820, 0, 0);
    }

    public static string LoadString821()
    {
        return Cache[821] ?? DecodeAndCache(821, 0, 0);
    }

    public static string LoadString822()
    {
        return Cache[822] ?? DecodeAndCache(822, 0, 0);
    }

    public static string LoadString823()
    {
        return Cache[823] ?? DecodeAndCache(823, 0, 0);
    }

    public static string LoadString824()
    {
        return Cache[824] ?? DecodeAndCache(824, 0, 0);
    }

    public static string LoadString825()
    {
        return Cache[825] ?? DecodeAndCache(825, 0, 0);
    }

    public static string LoadString826()
    {
        return Cache[826] ?? DecodeAndCache(826, 0, 0);
    }

    public static string LoadString827()
    {
        return Cache[827] ?? DecodeAndCache(827, 0, 0);
    }

    public static string LoadString828()
    {
        return Cache[828] ?? DecodeAndCache(828, 0, 0);
    }

    public static string LoadString829()
    {
        return Cache[829] ?? DecodeAndCache(829, 0, 0);
    }

    public static string LoadString830()
    {
        return Cache[830] ?? DecodeAndCache(830, 0, 0);
    }

    public static string LoadString831()
    {
        return Cache[831] ?? DecodeAndCache(831, 0, 0);
    }

    public static string LoadString832()
    {
        return Cache[832] ?? DecodeAndCache(832, 0, 0);
    }

    public static string LoadString833()
    {
        return Cache[833] ?? DecodeAndCache(833, 0, 0);
    }

    public static string LoadString834()
    {
        return Cache[834] ?? DecodeAndCache(834, 0, 0);
    }

    public static string LoadString835()
    {
        return Cache[835] ?? DecodeAndCache(835, 0, 0);
    }

    public static string LoadString836()
    {
        return Cache[836] ?? DecodeAndCache(836, 0, 0);
    }

    public static string LoadString837()
    {
        return Cache[837] ?? DecodeAndCache(837, 0, 0);
    }

    public static string LoadString838()
    {
        return Cache[838] ?? DecodeAndCache(838, 0, 0);
    }

    public static string LoadString839()
    {
        return Cache[839] ?? DecodeAndCache(839, 0, 0);
    }

    public static string LoadString840()
    {
        return Cache[840] ?? DecodeAndCache(840, 0, 0);
    }

    public static string LoadString841()
    {
        return Cache[841] ?? DecodeAndCache(841, 0, 0);
    }

    public static string LoadString842()
    {
        return Cache[842] ?? DecodeAndCache(842, 0, 0);
    }

    public static string LoadString843()
    {
        return Cache[843] ?? DecodeAndCache(843, 0, 0);
    }

    public static string LoadString844()
    {
        return Cache[844] ?? DecodeAndCache(844, 0, 0);
    }

    /// <summary>
    /// Each accessor takes no parameters and reads only the shared Cache, so it returns the same
    /// result until its slot is assigned again.
    /// </summary>
    public static string LoadString845()
    {
        return Cache[845] ?? DecodeAndCache(845, 0, 0);
    }

    public static string LoadString846()
    {
        return Cache[846] ?? DecodeAndCache(846, 0, 0);
    }

    public static string LoadString847()
    {
        return Cache[847] ?? DecodeAndCache(847, 0, 0);
    }

    public static string LoadString848()
    {
        return Cache[848] ?? DecodeAndCache(848, 0, 0);
    }

    public static string LoadString849()
    {
        return Cache[849] ?? DecodeAndCache(849, 0, 0);
    }

    public static string LoadString850()
    {
        return Cache[850] ?? DecodeAndCache(850, 0, 0);
    }

    public static string LoadString851()
    {
        return Cache[851] ?? DecodeAndCache(851, 0, 0);
    }

    public static string LoadString852()
    {
        return Cache[852] ?? DecodeAndCache(852, 0, 0);
    }

    public static string LoadString853()
    {
        return Cache[853] ?? DecodeAndCache(853, 0, 0);
    }

    public static string LoadString854()
    {
        return Cache[854] ?? DecodeAndCache(854, 0, 0);
    }

    public static string LoadString855()
    {
        return Cache[855] ?? DecodeAndCache(855, 0, 0);
    }

    public static string LoadString856()
    {
        return Cache[856] ?? DecodeAndCache(856, 0, 0);
    }

    public static string LoadString857()
    {
        return Cache[857] ?? DecodeAndCache(857, 0, 0);
    }

    public static string LoadString858()
    {
        return Cache[858] ?? DecodeAndCache(858, 0, 0);
    }

    public static string LoadString859()
    {
        return Cache[859] ?? DecodeAndCache(859, 0, 0);
    }

    public static string LoadString860()
    {
        return Cache[860] ?? DecodeAndCache(860, 0, 0);
    }

    public static string LoadString861()
    {
        return Cache[861] ?? DecodeAndCache(861, 0, 0);
    }

    public static string LoadString862()
    {
        return Cache[862] ?? DecodeAndCache(862, 0, 0);
    }

    public static string LoadString863()
    {
        return Cache[863] ?? DecodeAndCache(863, 0, 0);
    }

    public static string LoadString864()
    {
        return Cache[864] ?? DecodeAndCache(864, 0, 0);
    }

    public static string LoadString865()
    {
        return Cache[865] ?? DecodeAndCache(865, 0, 0);
    }

    public static string LoadString866()
    {
        return Cache[866] ?? DecodeAndCache(866, 0, 0);
    }

    public static string LoadString867()
    {
        return Cache[867] ?? DecodeAndCache(867, 0, 0);
    }

    public static string LoadString868()
    {
        return Cache[868] ?? DecodeAndCache(868, 0, 0);
    }

    public static string LoadString869()
    {
        return Cache[869] ?? DecodeAndCache(869, 0, 0);
    }

    public static string LoadString870()
    {
        return Cache[870] ?? DecodeAndCache(870, 0, 0);
    }

    public static string LoadString871()
    {
        return Cache[871] ?? DecodeAndCache(871, 0, 0);
    }

    public static string LoadString872()
    {
        return Cache[872] ?? DecodeAndCache(872, 0, 0);
    }

    public static string LoadString873()
    {
        return Cache[873] ?? DecodeAndCache(873, 0, 0);
    }

    public static string LoadString874()
    {
        return Cache[874] ?? DecodeAndCache(874, 0, 0);
    }

    public static string LoadString875()
    {
        return Cache[875] ?? DecodeAndCache(875, 0, 0);
    }

    public static string LoadString876()
    {
        return Cache[876] ?? DecodeAndCache(876, 0, 0);
    }

    public static string LoadString877()
    {
        return Cache[877] ?? DecodeAndCache(877, 0, 0);
    }

    public static string LoadString878()
    {
        return Cache[878] ?? DecodeAndCache(878, 0, 0);
    }

    public static string LoadString879()
    {
        return Cache[879] ?? DecodeAndCache(879, 0, 0);
    }

    public static string LoadString880()
    {
        return Cache[880] ?? DecodeAndCache(880, 0, 0);
    }

    public static string LoadString881()
    {
        return Cache[881] ?? DecodeAndCache(881, 0, 0);
    }

    public static string LoadString882()
    {
        return Cache[882] ?? DecodeAndCache(882, 0, 0);
    }

    public static string LoadString883()
    {
        return Cache[883] ?? DecodeAndCache(883, 0, 0);
    }

    public static string LoadString884()
    {
        return Cache[884] ?? DecodeAndCache(884, 0, 0);
    }

    public static string LoadString885()
    {
        return Cache[885] ?? DecodeAndCache(885, 0, 0);
    }

    public static string LoadString886()
    {
        return Cache[886] ?? DecodeAndCache(886, 0, 0);
    }

    public static string LoadString887()
    {
        return Cache[887] ?? DecodeAndCache(887, 0, 0);
    }

    public static string LoadString888()
    {
        return Cache[888] ?? DecodeAndCache(888, 0, 0);
    }

    public static string LoadString889()
    {
        return Cache[889] ?? DecodeAndCache(889, 0, 0);
    }

    public static string LoadString890()
    {
        return Cache[890] ?? DecodeAndCache(890, 0, 0);
    }

    public static string LoadString891()
    {
        return Cache[891] ?? DecodeAndCache(891, 0, 0);
    }

    public static string LoadString892()
    {
        return Cache[892] ?? DecodeAndCache(892, 0, 0);
    }

    public static string LoadString893()
    {
        return Cache[893] ?? DecodeAndCache(893, 0, 0);
    }

    public static string LoadString894()
    {
        return Cache[894] ?? DecodeAndCache(894, 0, 0);
    }

    public static string LoadString895()
    {
        return Cache[895] ?? DecodeAndCache(895, 0, 0);
    }

    public static string LoadString896()
    {
        return Cache[896] ?? DecodeAndCache(896, 0, 0);
    }

    public static string LoadString897()
    {
        return Cache[897] ?? DecodeAndCache(897, 0, 0);
    }

    public static string LoadString898()
    {
        return Cache[898] ?? DecodeAndCache(898, 0, 0);
    }

    public static string LoadString899()
    {
        return Cache[899] ?? DecodeAndCache(899, 0, 0);
    }

    public static string LoadString900()
    {
        return Cache[900] ?? DecodeAndCache(900, 0, 0);
    }

    public static string LoadString901()
    {
        return Cache[901] ?? DecodeAndCache(901, 0, 0);
    }

    public static string LoadString902()
    {
        return Cache[902] ?? DecodeAndCache(902, 0, 0);
    }

    public static string LoadString903()
    {
        return Cache[903] ?? DecodeAndCache(903, 0, 0);
    }

    public static string LoadString904()
    {
        return Cache[904] ?? DecodeAndCache(904, 0, 0);
    }

    public static string LoadString905()
    {
        return Cache[905] ?? DecodeAndCache(905, 0, 0);
    }

    public static string LoadString906()
    {
        return Cache[906] ?? DecodeAndCache(906, 0, 0);
    }

    public static string LoadString907()
    {
        return Cache[907] ?? DecodeAndCache(907, 0, 0);
    }

    public static string LoadString908()
    {
        return Cache[908] ?? DecodeAndCache(908, 0, 0);
    }

    public static string LoadString909()
    {
        return Cache[909] ?? DecodeAndCache(909, 0, 0);
    }

    public static string LoadString910()
    {
        return Cache[910] ?? DecodeAndCache(910, 0, 0);
    }

    public static string LoadString911()
    {
        return Cache[911] ?? DecodeAndCache(911, 0, 0);
    }

    public static string LoadString912()
    {
        return Cache[912] ?? DecodeAndCache(912, 0, 0);
    }

    public static string LoadString913()
    {
        return Cache[913] ?? DecodeAndCache(913, 0, 0);
    }

    public static string LoadString914()
    {
        return Cache[914] ?? DecodeAndCache(914, 0, 0);
    }

    public static string LoadString915()
    {
        return Cache[915] ?? DecodeAndCache(915, 0, 0);
    }

    public static string LoadString916()
    {
        return Cache[916] ?? DecodeAndCache(916, 0, 0);
    }

    public static string LoadString917()
    {
        return Cache[917] ?? DecodeAndCache(917, 0, 0);
    }

    public static string LoadString918()
    {
        return Cache[918] ?? DecodeAndCache(918, 0, 0);
    }

    public static string LoadString919()
    {
        return Cache[919] ?? DecodeAndCache(919, 0, 0);
    }

    public static string LoadString920()
    {
        return Cache[920] ?? DecodeAndCache(920, 0, 0);
    }

    public static string LoadString921()
    {
        return Cache[921] ?? DecodeAndCache(921, 0, 0);
    }

    public static string LoadString922()
    {
        return Cache[922] ?? DecodeAndCache(922, 0, 0);
    }

    public static string LoadString923()
    {
        return Cache[923] ?? DecodeAndCache(923, 0, 0);
    }

    public static string LoadString924()
    {
        return Cache[924] ?? DecodeAndCache(924, 0, 0);
    }

    public static string LoadString925()
    {
        return Cache[925] ?? DecodeAndCache(925, 0, 0);
    }

    public static string LoadString926()
    {
        return Cache[926] ?? DecodeAndCache(926, 0, 0);
    }

    public static string LoadString927()
    {
        return Cache[927] ?? DecodeAndCache(927, 0, 0);
    }

    /// <summary>
    /// Method names follow the slot index, not their position in this part, so the accessor after
    /// LoadString927 reads slot 935.
    /// </summary>
    public static string LoadString935()
    {
        return Cache[935] ?? DecodeAndCache(935, 0, 0);
    }

    public static string LoadString936()
    {
        return Cache[936] ?? DecodeAndCache(936, 0, 0);
    }

    public static string LoadString937()
    {
        return Cache[937] ?? DecodeAndCache(937, 0, 0);
    }

    public static string LoadString938()
    {
        return Cache[938] ?? DecodeAndCache(938, 0, 0);
    }

    public static string LoadString939()
    {
        return Cache[939] ?? DecodeAndCache(939, 0, 0);
    }

    public static string LoadString940()
    {
        return Cache[940] ?? DecodeAndCache(940, 0, 0);
    }

    public static string LoadString941()
    {
        return Cache[941] ?? DecodeAndCache(941, 0, 0);
    }

    public static string LoadString942()
    {
        return Cache[942] ?? DecodeAndCache(942, 0, 0);
    }

    public static string LoadString943()
    {
        return Cache[943] ?? DecodeAndCache(943, 0, 0);
    }

    public static string LoadString944()
    {
        return Cache[944] ?? DecodeAndCache(944, 0, 0);
    }

    public static string LoadString945()
    {
        return Cache[945] ?? DecodeAndCache(945, 0, 0);
    }

    public static string LoadString946()
    {
        return Cache[946] ?? DecodeAndCache(946, 0, 0);
    }

    public static string LoadString947()
    {
        return Cache[947] ?? DecodeAndCache(947, 0, 0);
    }

    public static string LoadString948()
    {
        return Cache[948] ?? DecodeAndCache(948, 0, 0);
    }

    public static string LoadString949()
    {
        return Cache[949] ?? DecodeAndCache(949, 0, 0);
    }

    public static string LoadString950()
    {
        return Cache[950] ?? DecodeAndCache(950, 0, 0);
    }

    public static string LoadString951()
    {
        return Cache[951] ?? DecodeAndCache(951, 0, 0);
    }

    public static string LoadString952()
    {
        return Cache[952] ?? DecodeAndCache(952, 0, 0);
    }

    public static string LoadString953()
    {
        return Cache[953] ?? DecodeAndCache(953, 0, 0);
    }

    public static string LoadString954()
    {
        return Cache[954] ?? DecodeAndCache(954, 0, 0);
    }

    public static string LoadString955()
    {
        return Cache[955] ?? DecodeAndCache(955, 0, 0);
    }

    public static string LoadString961()
    {
        return Cache[961] ?? DecodeAndCache(961, 0, 0);
    }

    public static string LoadString962()
    {
        return Cache[962] ?? DecodeAndCache(962, 0, 0);
    }

    public static string LoadString963()
    {
        return Cache[963] ?? DecodeAndCache(963, 0, 0);
    }

    public static string LoadString964()
    {
        return Cache[964] ?? DecodeAndCache(964, 0, 0);
    }

    public static string LoadString965()
    {
        return Cache[965] ?? DecodeAndCache(965, 0, 0);
    }

    public static string LoadString966()
    {
        return Cache[966] ?? DecodeAndCache(966, 0, 0);
    }

    public static string LoadString967()
    {
        return Cache[967] ?? DecodeAndCache(967, 0, 0);
    }

    public static string LoadString968()
    {
        return Cache[968] ?? DecodeAndCache(968, 0, 0);
    }

    public static string LoadString969()
    {
        return Cache[969] ?? DecodeAndCache(969, 0, 0);
    }

    public static string LoadString970()
    {
        return Cache[970] ?? DecodeAndCache(970, 0, 0);
    }

    public static string LoadString971()
    {
        return Cache[971] ?? DecodeAndCache(971, 0, 0);
    }

    public static string LoadString972()
    {
        return Cache[972] ?? DecodeAndCache(972, 0, 0);
    }

    public static string LoadString973()
    {
        return Cache[973] ?? DecodeAndCache(973, 0, 0);
    }

    public static string LoadString974()
    {
        return Cache[974] ?? DecodeAndCache(974, 0, 0);
    }

    public static string LoadString975()
    {
        return Cache[975] ?? DecodeAndCache(975, 0, 0);
    }

    public static string LoadString976()
    {
        return Cache[976] ?? DecodeAndCache(976, 0, 0);
    }

    public static string LoadString977()
    {
        return Cache[977] ?? DecodeAndCache(977, 0, 0);
    }

    public static string LoadString978()
    {
        return Cache[978] ?? DecodeAndCache(978, 0, 0);
    }

    public static string LoadString979()
    {
        return Cache[979] ?? DecodeAndCache(979, 0, 0);
    }

    public static string LoadString980()
    {
        return Cache[980] ?? DecodeAndCache(980, 0, 0);
    }

    public static string LoadString981()
    {
        return Cache[981] ?? DecodeAndCache(981, 0, 0);
    }

    /// <summary>
    /// Slot 982 is the last element of the 983-long array and the highest index read here. It stays
    /// in range only while the constructor allocates at least 983 slots.
    /// </summary>
    public static string LoadString982()
    {
        return Cache[982] ?? DecodeAndCache(982, 0, 0);
    }
} // class StringTable

namespace App.Localization {
	internal partial class StringTable {
		public static string CachedString354() {
			return CachedStrings[354]
				?? DecodeAndCache(354, 8203, 16); }
		public static string CachedString355() {
			return CachedStrings[355]
				?? DecodeAndCache(355, 8219, 31); }
		public static string CachedString356() {
			return CachedStrings[356]
				?? DecodeAndCache(356, 8250, 34); }
		public static string CachedString357() {
			return CachedStrings[357]
				?? DecodeAndCache(357, 8284, 55); }
		public static string CachedString358() {
			return CachedStrings[358]
				?? DecodeAndCache(358, 8339, 8); }
		public static string CachedString359() {
			return CachedStrings[359]
				?? DecodeAndCache(359, 8347, 23); }
		public static string CachedString360() {
			return CachedStrings[360]
				?? DecodeAndCache(360, 8370, 24); }
		public static string CachedString361() {
			return CachedStrings[361]
				?? DecodeAndCache(361, 8394, 21); }
		public static string CachedString362() {
			return CachedStrings[362]
				?? DecodeAndCache(362, 8415, 30); }
		public static string CachedString363() {
			return CachedStrings[363]
				?? DecodeAndCache(363, 8445, 11); }
		public static string CachedString364() {
			return CachedStrings[364]
				?? DecodeAndCache(364, 8456, 11); }
		public static string CachedString365() {
			return CachedStrings[365]
				?? DecodeAndCache(365, 8467, 43); }
		public static string CachedString366() {
			return CachedStrings[366]
				?? DecodeAndCache(366, 8510, 13); }
		public static string CachedString367() {
			return CachedStrings[367]
				?? DecodeAndCache(367, 8523, 3); }
		public static string CachedString368() {
			return CachedStrings[368]
				?? DecodeAndCache(368, 8526, 6); }
		public static string CachedString369() {
			return CachedStrings[369]
				?? DecodeAndCache(369, 8532, 4); }
		public static string CachedString370() {
			return CachedStrings[370]
				?? DecodeAndCache(370, 8536, 5); }
		public static string CachedString371() {
			return CachedStrings[371]
				?? DecodeAndCache(371, 8541, 17); }
		public static string CachedString372() {
			return CachedStrings[372]
				?? DecodeAndCache(372, 8558, 31); }
		public static string CachedString373() {
			return CachedStrings[373]
				?? DecodeAndCache(373, 8589, 12); }
		public static string CachedString374() {
			return CachedStrings[374]
				?? DecodeAndCache(374, 8601, 28); }
		public static string CachedString375() {
			return CachedStrings[375]
				?? DecodeAndCache(375, 8629, 4); }
		public static string CachedString376() {
			return CachedStrings[376]
				?? DecodeAndCache(376, 8633, 26); }
		public static string CachedString377() {
			return CachedStrings[377]
				?? DecodeAndCache(377, 8659, 4); }
		public static string CachedString378() {
			return CachedStrings[378]
				?? DecodeAndCache(378, 8663, 8); }
		public static string CachedString379() {
			return CachedStrings[379]
				?? DecodeAndCache(379, 8671, 8); }
		public static string CachedString380() {
			return CachedStrings[380]
				?? DecodeAndCache(380, 8679, 7); }
		public static string CachedString381() {
			return CachedStrings[381]
				?? DecodeAndCache(381, 8686, 13); }
		public static string CachedString382() {
			return CachedStrings[382]
				?? DecodeAndCache(382, 8699, 53); }
		public static string CachedString383() {
			return CachedStrings[383]
				?? DecodeAndCache(383, 8752, 5); }
		public static string CachedString384() {
			return CachedStrings[384]
				?? DecodeAndCache(384, 8757, 25); }
		public static string CachedString385() {
			return CachedStrings[385]
				?? DecodeAndCache(385, 8782, 19); }
		public static string CachedString386() {
			return CachedStrings[386]
				?? DecodeAndCache(386, 8801, 50); }
		public static string CachedString387() {
			return CachedStrings[387]
				?? DecodeAndCache(387, 8851, 35); }
		public static string CachedString388() {
			return CachedStrings[388]
				?? DecodeAndCache(388, 8886, 24); }
		public static string CachedString389() {
			return CachedStrings[389]
				?? DecodeAndCache(389, 8910, 13); }
		public static string CachedString390() {
			return CachedStrings[390]
				?? DecodeAndCache(390, 8923, 37); }
		public static string CachedString391() {
			return CachedStrings[391]
				?? DecodeAndCache(391, 8960, 59); }
		public static string CachedString392() {
			return CachedStrings[392]
				?? DecodeAndCache(392, 9019, 15); }
		public static string CachedString393() {
			return CachedStrings[393]
				?? DecodeAndCache(393, 9034, 6); }
		public static string CachedString394() {
			return CachedStrings[394]
				?? DecodeAndCache(394, 9040, 40); }
		public static string CachedString395() {
			return CachedStrings[395]
				?? DecodeAndCache(395, 9080, 10); }
		public static string CachedString396() {
			return CachedStrings[396]
				?? DecodeAndCache(396, 9090, 39); }
		public static string CachedString397() {
			return CachedStrings[397]
				?? DecodeAndCache(397, 9129, 8); }
		public static string CachedString398() {
			return CachedStrings[398]
				?? DecodeAndCache(398, 9137, 26); }
		public static string CachedString399() {
			return CachedStrings[399]
				?? DecodeAndCache(399, 9163, 16); }
		public static string CachedString400() {
			return CachedStrings[400]
				?? DecodeAndCache(400, 9179, 34); }
		public static string CachedString401() {
			return CachedStrings[401]
				?? DecodeAndCache(401, 9213, 11); }
		public static string CachedString402() {
			return CachedStrings[402]
				?? DecodeAndCache(402, 9224, 40); }
		public static string CachedString403() {
			return CachedStrings[403]
				?? DecodeAndCache(403, 9264, 10); }
		public static string CachedString404() {
			return CachedStrings[404]
				?? DecodeAndCache(404, 9274, 37); }
		public static string CachedString405() {
			return CachedStrings[405]
				?? DecodeAndCache(405, 9311, 7); }
		public static string CachedString406() {
			return CachedStrings[406]
				?? DecodeAndCache(406, 9318, 37); }
		public static string CachedString407() {
			return CachedStrings[407]
				?? DecodeAndCache(407, 9355, 12); }
		public static string CachedString408() {
			return CachedStrings[408]
				?? DecodeAndCache(408, 9367, 18); }
		public static string CachedString409() {
			return CachedStrings[409]
				?? DecodeAndCache(409, 9385, 30); }
		public static string CachedString410() {
			return CachedStrings[410]
				?? DecodeAndCache(410, 9415, 21); }
		public static string CachedString411() {
			return CachedStrings[411]
				?? DecodeAndCache(411, 9436, 4); }
		public static string CachedString412() {
			return CachedStrings[412]
				?? DecodeAndCache(412, 9440, 6); }
		public static string CachedString413() {
			return CachedStrings[413]
				?? DecodeAndCache(413, 9446, 6); }
		public static string CachedString414() {
			return CachedStrings[414]
				?? DecodeAndCache(414, 9452, 10); }
		public static string CachedString415() {
			return CachedStrings[415]
				?? DecodeAndCache(415, 9462, 10); }
		public static string CachedString416() {
			return CachedStrings[416]
				?? DecodeAndCache(416, 9472, 19); }
		public static string CachedString417() {
			return CachedStrings[417]
				?? DecodeAndCache(417, 9491, 39); }
		public static string CachedString418() {
			return CachedStrings[418]
				?? DecodeAndCache(418, 9530, 13); }
		public static string CachedString419() {
			return CachedStrings[419]
				?? DecodeAndCache(419, 9543, 30); }
		public static string CachedString420() {
			return CachedStrings[420]
				?? DecodeAndCache(420, 9573, 11); }
		public static string CachedString421() {
			return CachedStrings[421]
				?? DecodeAndCache(421, 9584, 51); }
		public static string CachedString422() {
			return CachedStrings[422]
				?? DecodeAndCache(422, 9635, 10); }
		public static string CachedString423() {
			return CachedStrings[423]
				?? DecodeAndCache(423, 9645, 23); }
		public static string CachedString424() {
			return CachedStrings[424]
				?? DecodeAndCache(424, 9668, 16); }
		public static string CachedString425() {
			return CachedStrings[425]
				?? DecodeAndCache(425, 9684, 19); }
		public static string CachedString426() {
			return CachedStrings[426]
				?? DecodeAndCache(426, 9703, 42); }
		public static string CachedString427() {
			return CachedStrings[427]
				?? DecodeAndCache(427, 9745, 18); }
		public static string CachedString428() {
			return CachedStrings[428]
				?? DecodeAndCache(428, 9763, 41); }
		public static string CachedString429() {
			return CachedStrings[429]
				?? DecodeAndCache(429, 9804, 14); }
		public static string CachedString430() {
			return CachedStrings[430]
				?? DecodeAndCache(430, 9818, 37); }
		public static string CachedString431() {
			return CachedStrings[431]
				?? DecodeAndCache(431, 9855, 9); }
		public static string CachedString432() {
			return CachedStrings[432]
				?? DecodeAndCache(432, 9864, 44); }
		public static string CachedString433() {
			return CachedStrings[433]
				?? DecodeAndCache(433, 9908, 4); }
		public static string CachedString434() {
			return CachedStrings[434]
				?? DecodeAndCache(434, 9912, 12); }
		public static string CachedString435() {
			return CachedStrings[435]
				?? DecodeAndCache(435, 9924, 7); }
		public static string CachedString436() {
			return CachedStrings[436]
				?? DecodeAndCache(436, 9931, 7); }
		public static string CachedString437() {
			return CachedStrings[437]
				?? DecodeAndCache(437, 9938, 24); }
		public static string CachedString438() {
			return CachedStrings[438]
				?? DecodeAndCache(438, 9962, 39); }
		public static string CachedString439() {
			return CachedStrings[439]
				?? DecodeAndCache(439, 10001, 72); }
		public static string CachedString440() {
			return CachedStrings[440]
				?? DecodeAndCache(440, 10073, 8); }
		public static string CachedString441() {
			return CachedStrings[441]
				?? DecodeAndCache(441, 10081, 39); }
		public static string CachedString442() {
			return CachedStrings[442]
				?? DecodeAndCache(442, 10120, 13); }
		public static string CachedString443() {
			return CachedStrings[443]
				?? DecodeAndCache(443, 10133, 52); }
		public static string CachedString444() {
			return CachedStrings[444]
				?? DecodeAndCache(444, 10185, 13); }
		public static string CachedString445() {
			return CachedStrings[445]
				?? DecodeAndCache(445, 10198, 68); }
		public static string CachedString446() {
			return CachedStrings[446]
				?? DecodeAndCache(446, 10266, 18); }
		public static string CachedString447() {
			return CachedStrings[447]
				?? DecodeAndCache(447, 10284, 43); }
		public static string CachedString448() {
			return CachedStrings[448]
				?? DecodeAndCache(448, 10327, 16); }
		public static string CachedString449() {
			return CachedStrings[449]
				?? DecodeAndCache(449, 10343, 27); }
		public static string CachedString450() {
			return CachedStrings[450]
				?? DecodeAndCache(450, 10370, 11); }
		public static string CachedString451() {
			return CachedStrings[451]
				?? DecodeAndCache(451, 10381, 37); }
		public static string CachedString452() {
			return CachedStrings[452]
				?? DecodeAndCache(452, 10418, 30); }
		public static string CachedString453() {
			return CachedStrings[453]
				?? DecodeAndCache(453, 10448, 64); }
		public static string CachedString454() {
			return CachedStrings[454]
				?? DecodeAndCache(454, 10512, 16); }
		public static string CachedString455() {
			return CachedStrings[455]
				?? DecodeAndCache(455, 10528, 57); }
		public static string CachedString456() {
			return CachedStrings[456]
				?? DecodeAndCache(456, 10585, 4); }
		public static string CachedString457() {
			return CachedStrings[457]
				?? DecodeAndCache(457, 10589, 20); }
		public static string CachedString458() {
			return CachedStrings[458]
				?? DecodeAndCache(458, 10609, 14); }
		public static string CachedString459() {
			return CachedStrings[459]
				?? DecodeAndCache(459, 10623, 25); }
		public static string CachedString460() {
			return CachedStrings[460]
				?? DecodeAndCache(460, 10648, 11); }
		public static string CachedString461() {
			return CachedStrings[461]
				?? DecodeAndCache(461, 10659, 43); }
		public static string CachedString462() {
			return CachedStrings[462]
				?? DecodeAndCache(462, 10702, 10); }
		public static string CachedString463() {
			return CachedStrings[463]
				?? DecodeAndCache(463, 10712, 15); }
		public static string CachedString464() {
			return CachedStrings[464]
				?? DecodeAndCache(464, 10727, 22); }
		public static string CachedString465() {
			return CachedStrings[465]
				?? DecodeAndCache(465, 10749, 8); }
		public static string CachedString466() {
			return CachedStrings[466]
				?? DecodeAndCache(466, 10757, 87); }
		public static string CachedString467() {
			return CachedStrings[467]
				?? DecodeAndCache(467, 10844, 86); }
		public static string CachedString468() {
			return CachedStrings[468]
				?? DecodeAndCache(468, 10930, 24); }
		public static string CachedString469() {
			return CachedStrings[469]
				?? DecodeAndCache(469, 10954, 24); }
		public static string CachedString470() {
			return CachedStrings[470]
				?? DecodeAndCache(470, 10978, 25); }
		public static string CachedString471() {
			return CachedStrings[471]
				?? DecodeAndCache(471, 11003, 31); }
		public static string CachedString472() {
			return CachedStrings[472]
				?? DecodeAndCache(472, 11034, 3); }
		public static string CachedString473() {
			return CachedStrings[473]
				?? DecodeAndCache(473, 11037, 4); }
		public static string CachedString474() {
			return CachedStrings[474]
				?? DecodeAndCache(474, 11041, 11); }
		public static string CachedString475() {
			return CachedStrings[475]
				?? DecodeAndCache(475, 11052, 12); }
		public static string CachedString476() {
			return CachedStrings[476]
				?? DecodeAndCache(476, 11064, 14); }
		public static string CachedString477() {
			return CachedStrings[477]
				?? DecodeAndCache(477, 11078, 16); }
		public static string CachedString478() {
			return CachedStrings[478]
				?? DecodeAndCache(478, 11094, 12); }
		public static string CachedString479() {
			return CachedStrings[479]
				?? DecodeAndCache(479, 11106, 15); }
		public static string CachedString480() {
			return CachedStrings[480]
				?? DecodeAndCache(480, 11121, 14); }
		public static string CachedString481() {
			return CachedStrings[481]
				?? DecodeAndCache(481, 11135, 31); }
		public static string CachedString482() {
			return CachedStrings[482]
				?? DecodeAndCache(482, 11166, 7); }
		public static string CachedString483() {
			return CachedStrings[483]
				?? DecodeAndCache(483, 11173, 121); }
		public static string CachedString484() {
			return CachedStrings[484]
				?? DecodeAndCache(484, 11294, 12); }
		public static string CachedString485() {
			return CachedStrings[485]
				?? DecodeAndCache(485, 11306, 4); }
		public static string CachedString486() {
			return CachedStrings[486]
				?? DecodeAndCache(486, 11310, 10); }
		public static string CachedString487() {
			return CachedStrings[487]
				?? DecodeAndCache(487, 11320, 8); }
		public static string CachedString488() {
			return CachedStrings[488]
				?? DecodeAndCache(488, 11328, 4); }
		public static string CachedString489() {
			return CachedStrings[489]
				?? DecodeAndCache(489, 11332, 11); }
		public static string CachedString490() {
			return CachedStrings[490]
				?? DecodeAndCache(490, 11343, 16); }
		public static string CachedString491() {
			return CachedStrings[491]
				?? DecodeAndCache(491, 11359, 12); }
		public static string CachedString492() {
			return CachedStrings[492]
				?? DecodeAndCache(492, 11371, 4); }
		public static string CachedString493() {
			return CachedStrings[493]
				?? DecodeAndCache(493, 11375, 8); }
		public static string CachedString494() {
			return CachedStrings[494]
				?? DecodeAndCache(494, 11383, 51); }
		public static string CachedString495() {
			return CachedStrings[495]
				?? DecodeAndCache(495, 11434, 18); }
		public static string CachedString496() {
			return CachedStrings[496]
				?? DecodeAndCache(496, 11452, 9); }
		public static string CachedString497() {
			return CachedStrings[497]
				?? DecodeAndCache(497, 11461, 7); }
		public static string CachedString498() {
			return CachedStrings[498]
				?? DecodeAndCache(498, 11468, 31); }
		public static string CachedString499() {
			return CachedStrings[499]
				?? DecodeAndCache(499, 11499, 73); }
		public static string CachedString500() {
			return CachedStrings[500]
				?? DecodeAndCache(500, 11572, 83); }
		public static string CachedString501() {
			return CachedStrings[501]
				?? DecodeAndCache(501, 11655, 24); }
		public static string CachedString502() {
			return CachedStrings[502]
				?? DecodeAndCache(502, 11679, 13); }
		public static string CachedString503() {
			return CachedStrings[503]
				?? DecodeAndCache(503, 11692, 51); }
		public static string CachedString504() {
			return CachedStrings[504]
				?? DecodeAndCache(504, 11743, 29); }
		public static string CachedString505() {
			return CachedStrings[505]
				?? DecodeAndCache(505, 11772, 30); }
		public static string CachedString506() {
			return CachedStrings[506]
				?? DecodeAndCache(506, 11802, 59); }
		public static string CachedString507() {
			return CachedStrings[507]
				?? DecodeAndCache(507, 11861, 36); }
		public static string CachedString508() {
			return CachedStrings[508]
				?? DecodeAndCache(508, 11897, 19); }
		public static string CachedString509() {
			return CachedStrings[509]
				?? DecodeAndCache(509, 11916, 25); }
		public static string CachedString510() {
			return CachedStrings[510]
				?? DecodeAndCache(510, 11941, 25); }
		public static string CachedString511() {
			return CachedStrings[511]
				?? DecodeAndCache(511, 11966, 29); }
		public static string CachedString512() {
			return CachedStrings[512]
				?? DecodeAndCache(512, 11995, 20); }
		public static string CachedString513() {
			return CachedStrings[513]
				?? DecodeAndCache(513, 12015, 127); }
		public static string CachedString514() {
			return CachedStrings[514]
				?? DecodeAndCache(514, 12142, 52); }
		public static string CachedString515() {
			return CachedStrings[515]
				?? DecodeAndCache(515, 12194, 25); }
		public static string CachedString516() {
			return CachedStrings[516]
				?? DecodeAndCache(516, 12219, 45); }
		public static string CachedString517() {
			return CachedStrings[517]
				?? DecodeAndCache(517, 12264, 41); }
		public static string CachedString518() {
			return CachedStrings[518]
				?? DecodeAndCache(518, 12305, 44); }
		public static string CachedString519() {
			return CachedStrings[519]
				?? DecodeAndCache(519, 12349, 10); }
		public static string CachedString520() {
			return CachedStrings[520]
				?? DecodeAndCache(520, 12359, 39); }
		public static string CachedString521() {
			return CachedStrings[521]
				?? DecodeAndCache(521, 12398, 25); }
		public static string CachedString522() {
			return CachedStrings[522]
				?? DecodeAndCache(522, 12423, 11); }
		public static string CachedString523() {
			return CachedStrings[523]
				?? DecodeAndCache(523, 12434, 5); }
		public static string CachedString524() {
			return CachedStrings[524]
				?? DecodeAndCache(524, 12439, 5); }
		public static string CachedString525() {
			return CachedStrings[525]
				?? DecodeAndCache(525, 12444, 9); }
		public static string CachedString526() {
			return CachedStrings[526]
				?? DecodeAndCache(526, 12453, 8); }
		public static string CachedString527() {
			return CachedStrings[527]
				?? DecodeAndCache(527, 12461, 30); }
		public static string CachedString528() {
			return CachedStrings[528]
				?? DecodeAndCache(528, 12491, 50); }
		public static string CachedString529() {
			return CachedStrings[529]
				?? DecodeAndCache(529, 12541, 36); }
		public static string CachedString530() {
			return CachedStrings[530]
				?? DecodeAndCache(530, 12577, 29); }
		public static string CachedString531() {
			return CachedStrings[531]
				?? DecodeAndCache(531, 12606, 33); }
		public static string CachedString532() {
			return CachedStrings[532]
				?? DecodeAndCache(532, 12639, 19); }
		public static string CachedString533() {
			return CachedStrings[533]
				?? DecodeAndCache(533, 12658, 13); }
		public static string CachedString534() {
			return CachedStrings[534]
				?? DecodeAndCache(534, 12671, 7); }
		public static string CachedString535() {
			return CachedStrings[535]
				?? DecodeAndCache(535, 12678, 22); }
		public static string CachedString536() {
			return CachedStrings[536]
				?? DecodeAndCache(536, 12700, 25); }
		public static string CachedString537() {
			return CachedStrings[537]
				?? DecodeAndCache(537, 12725, 16); }
		public static string CachedString538() {
			return CachedStrings[538]
				?? DecodeAndCache(538, 12741, 38); }
		public static string CachedString539() {
			return CachedStrings[539]
				?? DecodeAndCache(539, 12779, 33); }
		public static string CachedString540() {
			return CachedStrings[540]
				?? DecodeAndCache(540, 12812, 39); }
		public static string CachedString541() {
			return CachedStrings[541]
				?? DecodeAndCache(541, 12851, 30); }
		public static string CachedString542() {
			return CachedStrings[542]
				?? DecodeAndCache(542, 12881, 43); }
		public static string CachedString543() {
			return CachedStrings[543]
				?? DecodeAndCache(543, 12924, 47); }
		public static string CachedString544() {
			return CachedStrings[544]
				?? DecodeAndCache(544, 12971, 16); }
		public static string CachedString545() {
			return CachedStrings[545]
				?? DecodeAndCache(545, 12987, 39); }
		public static string CachedString546() {
			return CachedStrings[546]
				?? DecodeAndCache(546, 13026, 21); }
		public static string CachedString547() {
			return CachedStrings[547]
				?? DecodeAndCache(547, 13047, 30); }
		public static string CachedString548() {
			return CachedStrings[548]
				?? DecodeAndCache(548, 13077, 74); }
		public static string CachedString549() {
			return CachedStrings[549]
				?? DecodeAndCache(549, 13151, 23); }
		public static string CachedString550() {
			return CachedStrings[550]
				?? DecodeAndCache(550, 13174, 11); }
		public static string CachedString551() {
			return CachedStrings[551]
				?? DecodeAndCache(551, 13185, 18); }
		public static string CachedString552() {
			return CachedStrings[552]
				?? DecodeAndCache(552, 13203, 30); }
		public static string CachedString553() {
			return CachedStrings[553]
				?? DecodeAndCache(553, 13233, 31); }
		public static string CachedString554() {
			return CachedStrings[554]
				?? DecodeAndCache(554, 13264, 18); }
		public static string CachedString555() {
			return CachedStrings[555]
				?? DecodeAndCache(555, 13282, 38); }
		public static string CachedString556() {
			return CachedStrings[556]
				?? DecodeAndCache(556, 13320, 8); }
		public static string CachedString557() {
			return CachedStrings[557]
				?? DecodeAndCache(557, 13328, 12); }
		public static string CachedString558() {
			return CachedStrings[558]
				?? DecodeAndCache(558, 13340, 2); }
		public static string CachedString559() {
			return CachedStrings[559]
				?? DecodeAndCache(559, 13342, 5); }
		public static string CachedString560() {
			return CachedStrings[560]
				?? DecodeAndCache(560, 13347, 9); }
		public static string CachedString561() {
			return CachedStrings[561]
				?? DecodeAndCache(561, 13356, 39); }
		public static string CachedString562() {
			return CachedStrings[562]
				?? DecodeAndCache(562, 13395, 14); }
		public static string CachedString563() {
			return CachedStrings[563]
				?? DecodeAndCache(563, 13409, 41); }
		public static string CachedString564() {
			return CachedStrings[564]
				?? DecodeAndCache(564, 13450, 48); }
		public static string CachedString565() {
			return CachedStrings[565]
				?? DecodeAndCache(565, 13498, 22); }
		public static string CachedString566() {
			return CachedStrings[566]
				?? DecodeAndCache(566, 13520, 13); }
		public static string CachedString567() {
			return CachedStrings[567]
				?? DecodeAndCache(567, 13533, 35); }
		public static string CachedString568() {
			return CachedStrings[568]
				?? DecodeAndCache(568, 13568, 6); }
		public static string CachedString569() {
			return CachedStrings[569]
				?? DecodeAndCache(569, 13574, 8); }
		public static string CachedString570() {
			return CachedStrings[570]
				?? DecodeAndCache(570, 13582, 7); }
		public static string CachedString571() {
			return CachedStrings[571]
				?? DecodeAndCache(571, 13589, 1); }
		public static string CachedString572() {
			return CachedStrings[572]
				?? DecodeAndCache(572, 13590, 1); }
		public static string CachedString573() {
			return CachedStrings[573]
				?? DecodeAndCache(573, 13591, 4); }
		public static string CachedString574() {
			return CachedStrings[574]
				?? DecodeAndCache(574, 13595, 2); }
		public static string CachedString575() {
			return CachedStrings[575]
				?? DecodeAndCache(575, 13597, 2); }
		public static string CachedString576() {
			return CachedStrings[576]
				?? DecodeAndCache(576, 13599, 32); }
		public static string CachedString577() {
			return CachedStrings[577]
				?? DecodeAndCache(577, 13631, 1); }
		public static string CachedString578() {
			return CachedStrings[578]
				?? DecodeAndCache(578, 13632, 1); }
		public static string CachedString579() {
			return CachedStrings[579]
				?? DecodeAndCache(579, 13633, 24); }
		public static string CachedString580() {
			return CachedStrings[580]
				?? DecodeAndCache(580, 13657, 7); }
		public static string CachedString581() {
			return CachedStrings[581]
				?? DecodeAndCache(581, 13664, 12); }
		public static string CachedString582() {
			return CachedStrings[582]
				?? DecodeAndCache(582, 13676, 10); }
		public static string CachedString583() {
			return CachedStrings[583]
				?? DecodeAndCache(583, 13686, 10); }
		public static string CachedString584() {
			return CachedStrings[584]
				?? DecodeAndCache(584, 13696, 7); }
		public static string CachedString585() {
			return CachedStrings[585]
				?? DecodeAndCache(585, 13703, 1); }
		public static string CachedString586() {
			return CachedStrings[586]
				?? DecodeAndCache(586, 13704, 13); }
		public static string CachedString587() {
			return CachedStrings[587]
				?? DecodeAndCache(587, 13717, 4); }
		public static string CachedString588() {
			return CachedStrings[588]
				?? DecodeAndCache(588, 13721, 3); }
		public static string CachedString589() {
			return CachedStrings[589]
				?? DecodeAndCache(589, 13724, 15); }
		public static string CachedString590() {
			return CachedStrings[590]
				?? DecodeAndCache(590, 13739, 3); }
		public static string CachedString591() {
			return CachedStrings[591]
				?? DecodeAndCache(591, 13742, 4); }
		public static string CachedString592() {
			return CachedStrings[592]
				?? DecodeAndCache(592, 13746, 13); }
		public static string CachedString593() {
			return CachedStrings[593]
				?? DecodeAndCache(593, 13759, 9); }
		public static string CachedString594() {
			return CachedStrings[594]
				?? DecodeAndCache(594, 13768, 12); }
		public static string CachedString595() {
			return CachedStrings[595]
				?? DecodeAndCache(595, 13780, 13); }
		public static string CachedString596() {
			return CachedStrings[596]
				?? DecodeAndCache(596, 13793, 12); }
		public static string CachedString597() {
			return CachedStrings[597]
				?? DecodeAndCache(597, 13805, 14); }
		public static string CachedString598() {
			return CachedStrings[598]
				?? DecodeAndCache(598, 13819, 11); }
		public static string CachedString599() {
			return CachedStrings[599]
				?? DecodeAndCache(599, 13830, 18); }
		public static string CachedString600() {
			return CachedStrings[600]
				?? DecodeAndCache(600, 13848, 17); }
		public static string CachedString601() {
			return CachedStrings[601]
				?? DecodeAndCache(601, 13865, 21); }
		public static string CachedString602() {
			return CachedStrings[602]
				?? DecodeAndCache(602, 13886, 20); }
		public static string CachedString603() {
			return CachedStrings[603]
				?? DecodeAndCache(603, 13906, 11); }
		public static string CachedString604() {
			return CachedStrings[604]
				?? DecodeAndCache(604, 13917, 3); }
		public static string CachedString605() {
			return CachedStrings[605]
				?? DecodeAndCache(605, 13920, 12); }
		public static string CachedString606() {
			return CachedStrings[606]
				?? DecodeAndCache(606, 13932, 6); }
		public static string CachedString607() {
			return CachedStrings[607]
				?? DecodeAndCache(607, 13938, 8); }
		public static string CachedString608() {
			return CachedStrings[608]
				?? DecodeAndCache(608, 13946, 10); }
		public static string CachedString609() {
			return CachedStrings[609]
				?? DecodeAndCache(609, 13956, 14); }
		public static string CachedString610() {
			return CachedStrings[610]
				?? DecodeAndCache(610, 13970, 30); }
		public static string CachedString611() {
			return CachedStrings[611]
				?? DecodeAndCache(611, 14000, 34); }
		public static string CachedString612() {
			return CachedStrings[612]
				?? DecodeAndCache(612, 14034, 40); }
		public static string CachedString613() {
			return CachedStrings[613]
				?? DecodeAndCache(613, 14074, 33); }
		public static string CachedString614() {
			return CachedStrings[614]
				?? DecodeAndCache(614, 14107, 41); }
		public static string CachedString615() {
			return CachedStrings[615]
				?? DecodeAndCache(615, 14148, 40); }
		public static string CachedString616() {
			return CachedStrings[616]
				?? DecodeAndCache(616, 14188, 10); }
		public static string CachedString617() {
			return CachedStrings[617]
				?? DecodeAndCache(617, 14198, 8); }
		public static string CachedString618() {
			return CachedStrings[618]
				?? DecodeAndCache(618, 14206, 5); }
		public static string CachedString619() {
			return CachedStrings[619]
				?? DecodeAndCache(619, 14211, 7); }
		public static string CachedString620() {
			return CachedStrings[620]
				?? DecodeAndCache(620, 14218, 13); }
		public static string CachedString621() {
			return CachedStrings[621]
				?? DecodeAndCache(621, 14231, 4); }
		public static string CachedString622() {
			return CachedStrings[622]
				?? DecodeAndCache(622, 14235, 6); }
		public static string CachedString623() {
			return CachedStrings[623]
				?? DecodeAndCache(623, 14241, 4); }
		public static string CachedString624() {
			return CachedStrings[624]
				?? DecodeAndCache(624, 14245, 10); }
		public static string CachedString625() {
			return CachedStrings[625]
				?? DecodeAndCache(625, 14255, 6); }
		public static string CachedString626() {
			return CachedStrings[626]
				?? DecodeAndCache(626, 14261, 5); }
		public static string CachedString627() {
			return CachedStrings[627]
				?? DecodeAndCache(627, 14266, 9); }
		public static string CachedString628() {
			return CachedStrings[628]
				?? DecodeAndCache(628, 14275, 10); }
		public static string CachedString629() {
			return CachedStrings[629]
				?? DecodeAndCache(629, 14285, 8); }
		public static string CachedString630() {
			return CachedStrings[630]
				?? DecodeAndCache(630, 14293, 5); }
		public static string CachedString631() {
			return CachedStrings[631]
				?? DecodeAndCache(631, 14298, 15); }
		public static string CachedString632() {
			return CachedStrings[632]
				?? DecodeAndCache(632, 14313, 10); }
		public static string CachedString633() {
			return CachedStrings[633]
				?? DecodeAndCache(633, 14323, 6); }
		public static string CachedString634() {
			return CachedStrings[634]
				?? DecodeAndCache(634, 14329, 9); }
		public static string CachedString635() {
			return CachedStrings[635]
				?? DecodeAndCache(635, 14338, 5); }
		public static string CachedString636() {
			return CachedStrings[636]
				?? DecodeAndCache(636, 14343, 7); }
		public static string CachedString637() {
			return CachedStrings[637]
				?? DecodeAndCache(637, 14350, 28); }
		public static string CachedString638() {
			return CachedStrings[638]
				?? DecodeAndCache(638, 14378, 4); }
		public static string CachedString639() {
			return CachedStrings[639]
				?? DecodeAndCache(639, 14382, 12); }
		public static string CachedString640() {
			return CachedStrings[640]
				?? DecodeAndCache(640, 14394, 4); }
		public static string CachedString641() {
			return CachedStrings[641]
				?? DecodeAndCache(641, 14398, 5); }
		public static string CachedString642() {
			return CachedStrings[642]
				?? DecodeAndCache(642, 14403, 8); }
		public static string CachedString643() {
			return CachedStrings[643]
				?? DecodeAndCache(643, 14411, 18); }
		public static string CachedString644() {
			return CachedStrings[644]
				?? DecodeAndCache(644, 14429, 23); }
		public static string CachedString645() {
			return CachedStrings[645]
				?? DecodeAndCache(645, 14452, 12); }
		public static string CachedString646() {
			return CachedStrings[646]
				?? DecodeAndCache(646, 14464, 9); }
		public static string CachedString647() {
			return CachedStrings[647]
				?? DecodeAndCache(647, 14473, 12); }
		public static string CachedString648() {
			return CachedStrings[648]
				?? DecodeAndCache(648, 14485, 13); }
		public static string CachedString649() {
			return CachedStrings[649]
				?? DecodeAndCache(649, 14498, 11); }
		public static string CachedString650() {
			return CachedStrings[650]
				?? DecodeAndCache(650, 14509, 14); }
		public static string CachedString651() {
			return CachedStrings[651]
				?? DecodeAndCache(651, 14523, 22); }
		public static string CachedString652() {
			return CachedStrings[652]
				?? DecodeAndCache(652, 14545, 18); }
		public static string CachedString653() {
			return CachedStrings[653]
				?? DecodeAndCache(653, 14563, 13); }
		public static string CachedString654() {
			return CachedStrings[654]
				?? DecodeAndCache(654, 14576, 11); }
		public static string CachedString655() {
			return CachedStrings[655]
				?? DecodeAndCache(655, 14587, 12); }
		public static string CachedString656() {
			return CachedStrings[656]
				?? DecodeAndCache(656, 14599, 11); }
		public static string CachedString657() {
			return CachedStrings[657]
				?? DecodeAndCache(657, 14610, 7); }
		public static string CachedString658() {
			return CachedStrings[658]
				?? DecodeAndCache(658, 14617, 8); }
		public static string CachedString659() {
			return CachedStrings[659]
				?? DecodeAndCache(659, 14625, 6); }
		public static string CachedString660() {
			return CachedStrings[660]
				?? DecodeAndCache(660, 14631, 8); }
		public static string CachedString661() {
			return CachedStrings[661]
				?? DecodeAndCache(661, 14639, 5); }
		public static string CachedString662() {
			return CachedStrings[662]
				?? DecodeAndCache(662, 14644, 4); }
		public static string CachedString663() {
			return CachedStrings[663]
				?? DecodeAndCache(663, 14648, 5); }
		public static string CachedString664() {
			return CachedStrings[664]
				?? DecodeAndCache(664, 14653, 45); }
		public static string CachedString665() {
			return CachedStrings[665]
				?? DecodeAndCache(665, 14698, 23); }
		public static string CachedString666() {
			return CachedStrings[666]
				?? DecodeAndCache(666, 14721, 5); }
		public static string CachedString667() {
			return CachedStrings[667]
				?? DecodeAndCache(667, 14726, 10); }
		public static string CachedString668() {
			return CachedStrings[668]
				?? DecodeAndCache(668, 14736, 21); }
		public static string CachedString669() {
			return CachedStrings[669]
				?? DecodeAndCache(669, 14757, 25); }
		public static string CachedString670() {
			return CachedStrings[670]
				?? DecodeAndCache(670, 14782, 18); }
		public static string CachedString671() {
			return CachedStrings[671]
				?? DecodeAndCache(671, 14800, 21); }
		public static string CachedString672() {
			return CachedStrings[672]
				?? DecodeAndCache(672, 14821, 23); }
		public static string CachedString673() {
			return CachedStrings[673]
				?? DecodeAndCache(673, 14844, 24); }
		public static string CachedString674() {
			return CachedStrings[674]
				?? DecodeAndCache(674, 14868, 17); }
		public static string CachedString675() {
			return CachedStrings[675]
				?? DecodeAndCache(675, 14885, 21); }
		public static string CachedString676() {
			return CachedStrings[676]
				?? DecodeAndCache(676, 14906, 9); }
		public static string CachedString677() {
			return CachedStrings[677]
				?? DecodeAndCache(677, 14915, 39); }
		public static string CachedString678() {
			return CachedStrings[678]
				?? DecodeAndCache(678, 14954, 21); }
		public static string CachedString679() {
			return CachedStrings[679]
				?? DecodeAndCache(679, 14975, 15); }
		public static string CachedString680() {
			return CachedStrings[680]
				?? DecodeAndCache(680, 14990, 6); }
		public static string CachedString681() {
			return CachedStrings[681]
				?? DecodeAndCache(681, 14996, 13); }
		public static string CachedString682() {
			return CachedStrings[682]
				?? DecodeAndCache(682, 15009, 17); }
		public static string CachedString683() {
			return CachedStrings[683]
				?? DecodeAndCache(683, 15026, 46); }
		public static string CachedString684() {
			return CachedStrings[684]
				?? DecodeAndCache(684, 15072, 13); }
		public static string CachedString685() {
			return CachedStrings[685]
				?? DecodeAndCache(685, 15085, 19); }
		public static string CachedString686() {
			return CachedStrings[686]
				?? DecodeAndCache(686, 15104, 33); }
		public static string CachedString687() {
			return CachedStrings[687]
				?? DecodeAndCache(687, 15137, 19); }
		public static string CachedString688() {
			return CachedStrings[688]
				?? DecodeAndCache(688, 15156, 31); }
		public static string CachedString689() {
			return CachedStrings[689]
				?? DecodeAndCache(689, 15187, 25); }
		public static string CachedString690() {
			return CachedStrings[690]
				?? DecodeAndCache(690, 15212, 30); }
		public static string CachedString691() {
			return CachedStrings[691]
				?? DecodeAndCache(691, 15242, 32); }
		public static string CachedString692() {
			return CachedStrings[692]
				?? DecodeAndCache(692, 15274, 48); }
		public static string CachedString693() {
			return CachedStrings[693]
				?? DecodeAndCache(693, 15322, 28); }
		public static string CachedString694() {
			return CachedStrings[694]
				?? DecodeAndCache(694, 15350, 24); }
		public static string CachedString695() {
			return CachedStrings[695]
				?? DecodeAndCache(695, 15374, 18); }
		public static string CachedString696() {
			return CachedStrings[696]
				?? DecodeAndCache(696, 15392, 16); }
		public static string CachedString697() {
			return CachedStrings[697]
				?? DecodeAndCache(697, 15408, 20); }
		public static string CachedString698() {
			return CachedStrings[698]
				?? DecodeAndCache(698, 15428, 27); }
		public static string CachedString699() {
			return CachedStrings[699]
				?? DecodeAndCache(699, 15455, 27); }
		public static string CachedString700() {
			return CachedStrings[700]
				?? DecodeAndCache(700, 15482, 30); }
		public static string CachedString701() {
			return CachedStrings[701]
				?? DecodeAndCache(701, 15512, 27); }
		public static string CachedString702() {
			return CachedStrings[702]
				?? DecodeAndCache(702, 15539, 16); }
		public static string CachedString703() {
			return CachedStrings[703]
				?? DecodeAndCache(703, 15555, 36); }
		public static string CachedString704() {
			return CachedStrings[704]
				?? DecodeAndCache(704, 15591, 21); }
		public static string CachedString705() {
			return CachedStrings[705]
				?? DecodeAndCache(705, 15612, 10); }
		public static string CachedString706() {
			return CachedStrings[706]
				?? DecodeAndCache(706, 15622, 14); }
		public static string CachedString707() {
			return CachedStrings[707]
				?? DecodeAndCache(707, 15636, 16); }
	}
}

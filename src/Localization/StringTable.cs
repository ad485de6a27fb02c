namespace Localization;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal partial class StringTable
{
    internal static byte[] Utf8Bytes;
    internal static string[] Cache;
    private static string DecodeAndCache(int index, int offset, int count)
    {
        string text = System.Text.Encoding.UTF8.GetString(Utf8Bytes, offset, count);
        Cache[index] = text;
        return text;
    }

    public static string GetText0()
    {
        return Cache[0] ?? DecodeAndCache(0, 0, 2);
    }

    public static string GetText1()
    {
        return Cache[1] ?? DecodeAndCache(1, 2, 10);
    }

    public static string GetText2()
    {
        return Cache[2] ?? DecodeAndCache(2, 12, 2);
    }

    public static string GetText3()
    {
        return Cache[3] ?? DecodeAndCache(3, 14, 15);
    }

    public static string GetText4()
    {
        return Cache[4] ?? DecodeAndCache(4, 29, 9);
    }

    public static string GetText5()
    {
        return Cache[5] ?? DecodeAndCache(5, 38, 6);
    }

    public static string GetText6()
    {
        return Cache[6] ?? DecodeAndCache(6, 44, 10);
    }

    public static string GetText7()
    {
        return Cache[7] ?? DecodeAndCache(7, 54, 10);
    }

    public static string GetText8()
    {
        return Cache[8] ?? DecodeAndCache(8, 64, 6);
    }

    public static string GetText9()
    {
        return Cache[9] ?? DecodeAndCache(9, 70, 11);
    }

    public static string GetText10()
    {
        return Cache[10] ?? DecodeAndCache(10, 81, 1);
    }

    public static string GetText11()
    {
        return Cache[11] ?? DecodeAndCache(11, 82, 21);
    }

    public static string GetText12()
    {
        return Cache[12] ?? DecodeAndCache(12, 103, 1);
    }

    public static string GetText13()
    {
        return Cache[13] ?? DecodeAndCache(13, 104, 18);
    }

    public static string GetText14()
    {
        return Cache[14] ?? DecodeAndCache(14, 122, 1);
    }

    public static string GetText15()
    {
        return Cache[15] ?? DecodeAndCache(15, 123, 10);
    }

    public static string GetText16()
    {
        return Cache[16] ?? DecodeAndCache(16, 133, 1);
    }

    public static string GetText17()
    {
        return Cache[17] ?? DecodeAndCache(17, 134, 6);
    }

    public static string GetText18()
    {
        return Cache[18] ?? DecodeAndCache(18, 140, 2);
    }

    public static string GetText19()
    {
        return Cache[19] ?? DecodeAndCache(19, 142, 6);
    }

    public static string GetText20()
    {
        return Cache[20] ?? DecodeAndCache(20, 148, 2);
    }

    public static string GetText21()
    {
        return Cache[21] ?? DecodeAndCache(21, 150, 13);
    }

    public static string GetText22()
    {
        return Cache[22] ?? DecodeAndCache(22, 163, 4);
    }

    public static string GetText23()
    {
        return Cache[23] ?? DecodeAndCache(23, 167, 10);
    }

    public static string GetText24()
    {
        return Cache[24] ?? DecodeAndCache(24, 177, 4);
    }

    public static string GetText25()
    {
        return Cache[25] ?? DecodeAndCache(25, 181, 3);
    }

    public static string GetText26()
    {
        return Cache[26] ?? DecodeAndCache(26, 184, 3);
    }

    public static string GetText27()
    {
        return Cache[27] ?? DecodeAndCache(27, 187, 5);
    }

    public static string GetText28()
    {
        return Cache[28] ?? DecodeAndCache(28, 192, 8);
    }

    public static string GetText29()
    {
        return Cache[29] ?? DecodeAndCache(29, 200, 5);
    }

    public static string GetText30()
    {
        return Cache[30] ?? DecodeAndCache(30, 205, 5);
    }

    public static string GetText31()
    {
        return Cache[31] ?? DecodeAndCache(31, 210, 10);
    }

    public static string GetText32()
    {
        return Cache[32] ?? DecodeAndCache(32, 220, 5);
    }

    public static string GetText33()
    {
        return Cache[33] ?? DecodeAndCache(33, 225, 5);
    }

    public static string GetText34()
    {
        return Cache[34] ?? DecodeAndCache(34, 230, 10);
    }

    public static string GetText35()
    {
        return Cache[35] ?? DecodeAndCache(35, 240, 6);
    }

    public static string GetText36()
    {
        return Cache[36] ?? DecodeAndCache(36, 246, 5);
    }

    public static string GetText37()
    {
        return Cache[37] ?? DecodeAndCache(37, 251, 11);
    }

    public static string GetText38()
    {
        return Cache[38] ?? DecodeAndCache(38, 262, 8);
    }

    public static string GetText39()
    {
        return Cache[39] ?? DecodeAndCache(39, 270, 6);
    }

    public static string GetText40()
    {
        return Cache[40] ?? DecodeAndCache(40, 276, 9);
    }

    public static string GetText41()
    {
        return Cache[41] ?? DecodeAndCache(41, 285, 9);
    }

    public static string GetText42()
    {
        return Cache[42] ?? DecodeAndCache(42, 294, 6);
    }

    public static string GetText43()
    {
        return Cache[43] ?? DecodeAndCache(43, 300, 10);
    }

    public static string GetText44()
    {
        return Cache[44] ?? DecodeAndCache(44, 310, 6);
    }

    public static string GetText45()
    {
        return Cache[45] ?? DecodeAndCache(45, 316, 6);
    }

    public static string GetText46()
    {
        return Cache[46] ?? DecodeAndCache(46, 322, 7);
    }

    public static string GetText47()
    {
        return Cache[47] ?? DecodeAndCache(47, 329, 8);
    }

    public static string GetText48()
    {
        return Cache[48] ?? DecodeAndCache(48, 337, 6);
    }

    public static string GetText49()
    {
        return Cache[49] ?? DecodeAndCache(49, 343, 9);
    }

    public static string GetText50()
    {
        return Cache[50] ?? DecodeAndCache(50, 352, 6);
    }

    public static string GetText51()
    {
        return Cache[51] ?? DecodeAndCache(51, 358, 6);
    }

    public static string GetText52()
    {
        return Cache[52] ?? DecodeAndCache(52, 364, 13);
    }

    public static string GetText53()
    {
        return Cache[53] ?? DecodeAndCache(53, 377, 8);
    }

    public static string GetText54()
    {
        return Cache[54] ?? DecodeAndCache(54, 385, 6);
    }

    public static string GetText55()
    {
        return Cache[55] ?? DecodeAndCache(55, 391, 15);
    }

    public static string GetText56()
    {
        return Cache[56] ?? DecodeAndCache(56, 406, 2);
    }

    public static string GetText57()
    {
        return Cache[57] ?? DecodeAndCache(57, 408, 2);
    }

    public static string GetText58()
    {
        return Cache[58] ?? DecodeAndCache(58, 410, 16);
    }

    public static string GetText59()
    {
        return Cache[59] ?? DecodeAndCache(59, 426, 2);
    }

    public static string GetText60()
    {
        return Cache[60] ?? DecodeAndCache(60, 428, 2);
    }

    public static string GetText61()
    {
        return Cache[61] ?? DecodeAndCache(61, 430, 17);
    }

    public static string GetText62()
    {
        return Cache[62] ?? DecodeAndCache(62, 447, 5);
    }

    public static string GetText63()
    {
        return Cache[63] ?? DecodeAndCache(63, 452, 4);
    }

    public static string GetText64()
    {
        return Cache[64] ?? DecodeAndCache(64, 456, 11);
    }

    public static string GetText65()
    {
        return Cache[65] ?? DecodeAndCache(65, 467, 7);
    }

    public static string GetText66()
    {
        return Cache[66] ?? DecodeAndCache(66, 474, 31);
    }

    public static string GetText67()
    {
        return Cache[67] ?? DecodeAndCache(67, 505, 26);
    }

    public static string GetText68()
    {
        return Cache[68] ?? DecodeAndCache(68, 531, 26);
    }

    public static string GetText69()
    {
        return Cache[69] ?? DecodeAndCache(69, 557, 6);
    }

    public static string GetText70()
    {
        return Cache[70] ?? DecodeAndCache(70, 563, 9);
    }

    public static string GetText71()
    {
        return Cache[71] ?? DecodeAndCache(71, 572, 10);
    }

    public static string GetText72()
    {
        return Cache[72] ?? DecodeAndCache(72, 582, 10);
    }

    public static string GetText73()
    {
        return Cache[73] ?? DecodeAndCache(73, 592, 11);
    }

    public static string GetText74()
    {
        return Cache[74] ?? DecodeAndCache(74, 603, 11);
    }

    public static string GetText75()
    {
        return Cache[75] ?? DecodeAndCache(75, 614, 12);
    }

    public static string GetText76()
    {
        return Cache[76] ?? DecodeAndCache(76, 626, 9);
    }

    public static string GetText77()
    {
        return Cache[77] ?? DecodeAndCache(77, 635, 10);
    }

    public static string GetText78()
    {
        return Cache[78] ?? DecodeAndCache(78, 645, 12);
    }

    public static string GetText79()
    {
        return Cache[79] ?? DecodeAndCache(79, 657, 9);
    }

    public static string GetText80()
    {
        return Cache[80] ?? DecodeAndCache(80, 666, 7);
    }

    public static string GetText81()
    {
        return Cache[81] ?? DecodeAndCache(81, 673, 8);
    }

    public static string GetText82()
    {
        return Cache[82] ?? DecodeAndCache(82, 681, 9);
    }

    public static string GetText83()
    {
        return Cache[83] ?? DecodeAndCache(83, 690, 10);
    }

    public static string GetText84()
    {
        return Cache[84] ?? DecodeAndCache(84, 700, 9);
    }

    public static string GetText85()
    {
        return Cache[85] ?? DecodeAndCache(85, 709, 3);
    }

    public static string GetText86()
    {
        return Cache[86] ?? DecodeAndCache(86, 712, 5);
    }

    public static string GetText87()
    {
        return Cache[87] ?? DecodeAndCache(87, 717, 5);
    }

    public static string GetText88()
    {
        return Cache[88] ?? DecodeAndCache(88, 722, 8);
    }

    public static string GetText89()
    {
        return Cache[89] ?? DecodeAndCache(89, 730, 9);
    }

    public static string GetText90()
    {
        return Cache[90] ?? DecodeAndCache(90, 739, 3);
    }

    public static string GetText91()
    {
        return Cache[91] ?? DecodeAndCache(91, 742, 5);
    }

    public static string GetText92()
    {
        return Cache[92] ?? DecodeAndCache(92, 747, 6);
    }

    public static string GetText93()
    {
        return Cache[93] ?? DecodeAndCache(93, 753, 7);
    }

    public static string GetText94()
    {
        return Cache[94] ?? DecodeAndCache(94, 760, 8);
    }

    public static string GetText95()
    {
        return Cache[95] ?? DecodeAndCache(95, 768, 9);
    }

    public static string GetText96()
    {
        return Cache[96] ?? DecodeAndCache(96, 777, 3);
    }

    public static string GetText97()
    {
        return Cache[97] ?? DecodeAndCache(97, 780, 4);
    }

    public static string GetText98()
    {
        return Cache[98] ?? DecodeAndCache(98, 784, 4);
    }

    public static string GetText99()
    {
        return Cache[99] ?? DecodeAndCache(99, 788, 10);
    }

    public static string GetText100()
    {
        return Cache[100] ?? DecodeAndCache(100, 798, 2);
    }

    public static string GetText101()
    {
        return Cache[101] ?? DecodeAndCache(101, 800, 8);
    }

    public static string GetText102()
    {
        return Cache[102] ?? DecodeAndCache(102, 808, 5);
    }

    public static string GetText103()
    {
        return Cache[103] ?? DecodeAndCache(103, 813, 11);
    }

    public static string GetText104()
    {
        return Cache[104] ?? DecodeAndCache(104, 824, 4);
    }

    public static string GetText105()
    {
        return Cache[105] ?? DecodeAndCache(105, 828, 10);
    }

    public static string GetText106()
    {
        return Cache[106] ?? DecodeAndCache(106, 838, 6);
    }

    public static string GetText107()
    {
        return Cache[107] ?? DecodeAndCache(107, 844, 6);
    }

    public static string GetText108()
    {
        return Cache[108] ?? DecodeAndCache(108, 850, 1);
    }

    public static string GetText109()
    {
        return Cache[109] ?? DecodeAndCache(109, 851, 4);
    }

    public static string GetText110()
    {
        return Cache[110] ?? DecodeAndCache(110, 855, 8);
    }

    public static string GetText111()
    {
        return Cache[111] ?? DecodeAndCache(111, 863, 4);
    }

    public static string GetText112()
    {
        return Cache[112] ?? DecodeAndCache(112, 867, 9);
    }

    public static string GetText113()
    {
        return Cache[113] ?? DecodeAndCache(113, 876, 4);
    }

    public static string GetText114()
    {
        return Cache[114] ?? DecodeAndCache(114, 880, 8);
    }

    public static string GetText115()
    {
        return Cache[115] ?? DecodeAndCache(115, 888, 3);
    }

    public static string GetText116()
    {
        return Cache[116] ?? DecodeAndCache(116, 891, 4);
    }

    public static string GetText117()
    {
        return Cache[117] ?? DecodeAndCache(117, 895, 11);
    }

    public static string GetText118()
    {
        return Cache[118] ?? DecodeAndCache(118, 906, 5);
    }

    public static string GetText119()
    {
        return Cache[119] ?? DecodeAndCache(119, 911, 7);
    }

    public static string GetText120()
    {
        return Cache[120] ?? DecodeAndCache(120, 918, 5);
    }

    public static string GetText121()
    {
        return Cache[121] ?? DecodeAndCache(121, 923, 8);
    }

    public static string GetText122()
    {
        return Cache[122] ?? DecodeAndCache(122, 931, 5);
    }

    public static string GetText123()
    {
        return Cache[123] ?? DecodeAndCache(123, 936, 6);
    }

    public static string GetText124()
    {
        return Cache[124] ?? DecodeAndCache(124, 942, 5);
    }

    public static string GetText125()
    {
        return Cache[125] ?? DecodeAndCache(125, 947, 8);
    }

    public static string GetText126()
    {
        return Cache[126] ?? DecodeAndCache(126, 955, 5);
    }

    public static string GetText127()
    {
        return Cache[127] ?? DecodeAndCache(127, 960, 1);
    }

    public static string GetText128()
    {
        return Cache[128] ?? DecodeAndCache(128, 961, 7);
    }

    public static string GetText129()
    {
        return Cache[129] ?? DecodeAndCache(129, 968, 8);
    }

    public static string GetText130()
    {
        return Cache[130] ?? DecodeAndCache(130, 976, 10);
    }

    public static string GetText131()
    {
        return Cache[131] ?? DecodeAndCache(131, 986, 11);
    }

    public static string GetText132()
    {
        return Cache[132] ?? DecodeAndCache(132, 997, 6);
    }

    public static string GetText133()
    {
        return Cache[133] ?? DecodeAndCache(133, 1003, 10);
    }

    public static string GetText134()
    {
        return Cache[134] ?? DecodeAndCache(134, 1013, 6);
    }

    public static string GetText135()
    {
        return Cache[135] ?? DecodeAndCache(135, 1019, 11);
    }

    public static string GetText136()
    {
        return Cache[136] ?? DecodeAndCache(136, 1030, 5);
    }

    public static string GetText137()
    {
        return Cache[137] ?? DecodeAndCache(137, 1035, 9);
    }

    public static string GetText138()
    {
        return Cache[138] ?? DecodeAndCache(138, 1044, 5);
    }

    public static string GetText139()
    {
        return Cache[139] ?? DecodeAndCache(139, 1049, 10);
    }

    public static string GetText140()
    {
        return Cache[140] ?? DecodeAndCache(140, 1059, 4);
    }

    public static string GetText141()
    {
        return Cache[141] ?? DecodeAndCache(141, 1063, 8);
    }

    public static string GetText142()
    {
        return Cache[142] ?? DecodeAndCache(142, 1071, 4);
    }

    public static string GetText143()
    {
        return Cache[143] ?? DecodeAndCache(143, 1075, 9);
    }

    public static string GetText144()
    {
        return Cache[144] ?? DecodeAndCache(144, 1084, 9);
    }

    public static string GetText145()
    {
        return Cache[145] ?? DecodeAndCache(145, 1093, 1);
    }

    public static string GetText146()
    {
        return Cache[146] ?? DecodeAndCache(146, 1094, 6);
    }

    public static string GetText147()
    {
        return Cache[147] ?? DecodeAndCache(147, 1100, 1);
    }

    public static string GetText148()
    {
        return Cache[148] ?? DecodeAndCache(148, 1101, 5);
    }

    public static string GetText149()
    {
        return Cache[149] ?? DecodeAndCache(149, 1106, 1);
    }

    public static string GetText150()
    {
        return Cache[150] ?? DecodeAndCache(150, 1107, 5);
    }

    public static string GetText151()
    {
        return Cache[151] ?? DecodeAndCache(151, 1112, 1);
    }

    public static string GetText152()
    {
        return Cache[152] ?? DecodeAndCache(152, 1113, 6);
    }

    public static string GetText153()
    {
        return Cache[153] ?? DecodeAndCache(153, 1119, 1);
    }

    public static string GetText154()
    {
        return Cache[154] ?? DecodeAndCache(154, 1120, 5);
    }

    public static string GetText155()
    {
        return Cache[155] ?? DecodeAndCache(155, 1125, 1);
    }

    public static string GetText156()
    {
        return Cache[156] ?? DecodeAndCache(156, 1126, 9);
    }

    public static string GetText157()
    {
        return Cache[157] ?? DecodeAndCache(157, 1135, 1);
    }

    public static string GetText158()
    {
        return Cache[158] ?? DecodeAndCache(158, 1136, 8);
    }

    public static string GetText159()
    {
        return Cache[159] ?? DecodeAndCache(159, 1144, 1);
    }

    public static string GetText160()
    {
        return Cache[160] ?? DecodeAndCache(160, 1145, 9);
    }

    public static string GetText161()
    {
        return Cache[161] ?? DecodeAndCache(161, 1154, 1);
    }

    public static string GetText162()
    {
        return Cache[162] ?? DecodeAndCache(162, 1155, 8);
    }

    public static string GetText163()
    {
        return Cache[163] ?? DecodeAndCache(163, 1163, 1);
    }

    public static string GetText164()
    {
        return Cache[164] ?? DecodeAndCache(164, 1164, 5);
    }

    public static string GetText165()
    {
        return Cache[165] ?? DecodeAndCache(165, 1169, 1);
    }

    public static string GetText166()
    {
        return Cache[166] ?? DecodeAndCache(166, 1170, 12);
    }

    public static string GetText167()
    {
        return Cache[167] ?? DecodeAndCache(167, 1182, 9);
    }

    public static string GetText168()
    {
        return Cache[168] ?? DecodeAndCache(168, 1191, 3);
    }

    public static string GetText169()
    {
        return Cache[169] ?? DecodeAndCache(169, 1194, 2);
    }

    public static string GetText170()
    {
        return Cache[170] ?? DecodeAndCache(170, 1196, 3);
    }

    public static string GetText171()
    {
        return Cache[171] ?? DecodeAndCache(171, 1199, 4);
    }

    public static string GetText172()
    {
        return Cache[172] ?? DecodeAndCache(172, 1203, 4);
    }

    public static string GetText173()
    {
        return Cache[173] ?? DecodeAndCache(173, 1207, 96);
    }

    public static string GetText174()
    {
        return Cache[174] ?? DecodeAndCache(174, 1303, 5);
    }

    public static string GetText175()
    {
        return Cache[175] ?? DecodeAndCache(175, 1308, 1);
    }

    public static string GetText176()
    {
        return Cache[176] ?? DecodeAndCache(176, 1309, 4);
    }

    public static string GetText177()
    {
        return Cache[177] ?? DecodeAndCache(177, 1313, 0);
    }

    public static string GetText178()
    {
        return Cache[178] ?? DecodeAndCache(178, 1313, 9);
    }

    public static string GetText179()
    {
        return Cache[179] ?? DecodeAndCache(179, 1322, 6);
    }

    public static string GetText180()
    {
        return Cache[180] ?? DecodeAndCache(180, 1328, 7);
    }

    public static string GetText181()
    {
        return Cache[181] ?? DecodeAndCache(181, 1335, 20);
    }

    public static string GetText182()
    {
        return Cache[182] ?? DecodeAndCache(182, 1355, 18);
    }

    public static string GetText183()
    {
        return Cache[183] ?? DecodeAndCache(183, 1373, 18);
    }

    public static string GetText184()
    {
        return Cache[184] ?? DecodeAndCache(184, 1391, 29);
    }

    public static string GetText185()
    {
        return Cache[185] ?? DecodeAndCache(185, 1420, 82);
    }

    public static string GetText186()
    {
        return Cache[186] ?? DecodeAndCache(186, 1502, 94);
    }

    public static string GetText187()
    {
        return Cache[187] ?? DecodeAndCache(187, 1596, 118);
    }

    public static string GetText188()
    {
        return Cache[188] ?? DecodeAndCache(188, 1714, 59);
    }

    public static string GetText189()
    {
        return Cache[189] ?? DecodeAndCache(189, 1773, 74);
    }

    public static string GetText190()
    {
        return Cache[190] ?? DecodeAndCache(190, 1847, 43);
    }

    public static string GetText191()
    {
        return Cache[191] ?? DecodeAndCache(191, 1890, 7);
    }

    public static string GetText192()
    {
        return Cache[192] ?? DecodeAndCache(192, 1897, 11);
    }

    public static string GetText193()
    {
        return Cache[193] ?? DecodeAndCache(193, 1908, 14);
    }

    public static string GetText194()
    {
        return Cache[194] ?? DecodeAndCache(194, 1922, 17);
    }

    public static string GetText195()
    {
        return Cache[195] ?? DecodeAndCache(195, 1939, 16);
    }

    public static string GetText196()
    {
        return Cache[196] ?? DecodeAndCache(196, 1955, 12);
    }

    public static string GetText197()
    {
        return Cache[197] ?? DecodeAndCache(197, 1967, 15);
    }

    public static string GetText198()
    {
        return Cache[198] ?? DecodeAndCache(198, 1982, 15);
    }

    public static string GetText199()
    {
        return Cache[199] ?? DecodeAndCache(199, 1997, 5);
    }

    public static string GetText200()
    {
        return Cache[200] ?? DecodeAndCache(200, 2002, 6);
    }

    public static string GetText201()
    {
        return Cache[201] ?? DecodeAndCache(201, 2008, 13);
    }

    public static string GetText202()
    {
        return Cache[202] ?? DecodeAndCache(202, 2021, 12);
    }

    public static string GetText203()
    {
        return Cache[203] ?? DecodeAndCache(203, 2033, 2);
    }

    public static string GetText204()
    {
        return Cache[204] ?? DecodeAndCache(204, 2035, 1);
    }

    public static string GetText205()
    {
        return Cache[205] ?? DecodeAndCache(205, 2036, 10);
    }

    public static string GetText206()
    {
        return Cache[206] ?? DecodeAndCache(206, 2046, 1);
    }

    public static string GetText207()
    {
        return Cache[207] ?? DecodeAndCache(207, 2047, 1);
    }

    public static string GetText208()
    {
        return Cache[208] ?? DecodeAndCache(208, 2048, 1);
    }

    public static string GetText209()
    {
        return Cache[209] ?? DecodeAndCache(209, 2049, 11);
    }

    public static string GetText210()
    {
        return Cache[210] ?? DecodeAndCache(210, 2060, 9);
    }

    public static string GetText211()
    {
        return Cache[211] ?? DecodeAndCache(211, 2069, 11);
    }

    public static string GetText212()
    {
        return Cache[212] ?? DecodeAndCache(212, 2080, 12);
    }

    public static string GetText213()
    {
        return Cache[213] ?? DecodeAndCache(213, 2092, 14);
    }

    public static string GetText214()
    {
        return Cache[214] ?? DecodeAndCache(214, 2106, 10);
    }

    public static string GetText215()
    {
        return Cache[215] ?? DecodeAndCache(215, 2116, 14);
    }

    public static string GetText216()
    {
        return Cache[216] ?? DecodeAndCache(216, 2130, 11);
    }

    public static string GetText217()
    {
        return Cache[217] ?? DecodeAndCache(217, 2141, 11);
    }

    public static string GetText218()
    {
        return Cache[218] ?? DecodeAndCache(218, 2152, 11);
    }

    public static string GetText219()
    {
        return Cache[219] ?? DecodeAndCache(219, 2163, 5);
    }

    public static string GetText220()
    {
        return Cache[220] ?? DecodeAndCache(220, 2168, 3);
    }

    public static string GetText221()
    {
        return Cache[221] ?? DecodeAndCache(221, 2171, 6);
    }

    public static string GetText222()
    {
        return Cache[222] ?? DecodeAndCache(222, 2177, 6);
    }

    public static string GetText223()
    {
        return Cache[223] ?? DecodeAndCache(223, 2183, 6);
    }

    public static string GetText224()
    {
        return Cache[224] ?? DecodeAndCache(224, 2189, 6);
    }

    public static string GetText225()
    {
        return Cache[225] ?? DecodeAndCache(225, 2195, 6);
    }

    public static string GetText226()
    {
        return Cache[226] ?? DecodeAndCache(226, 2201, 6);
    }

    public static string GetText227()
    {
        return Cache[227] ?? DecodeAndCache(227, 2207, 14);
    }

    public static string GetText228()
    {
        return Cache[228] ?? DecodeAndCache(228, 2221, 11);
    }

    public static string GetText229()
    {
        return Cache[229] ?? DecodeAndCache(229, 2232, 10);
    }

    public static string GetText230()
    {
        return Cache[230] ?? DecodeAndCache(230, 2242, 13);
    }

    public static string GetText231()
    {
        return Cache[231] ?? DecodeAndCache(231, 2255, 15);
    }

    public static string GetText232()
    {
        return Cache[232] ?? DecodeAndCache(232, 2270, 12);
    }

    public static string GetText233()
    {
        return Cache[233] ?? DecodeAndCache(233, 2282, 13);
    }

    public static string GetText234()
    {
        return Cache[234] ?? DecodeAndCache(234, 2295, 9);
    }

    public static string GetText235()
    {
        return Cache[235] ?? DecodeAndCache(235, 2304, 12);
    }

    public static string GetText236()
    {
        return Cache[236] ?? DecodeAndCache(236, 2316, 13);
    }

    public static string GetText237()
    {
        return Cache[237] ?? DecodeAndCache(237, 2329, 12);
    }

    public static string GetText238()
    {
        return Cache[238] ?? DecodeAndCache(238, 2341, 13);
    }

    public static string GetText239()
    {
        return Cache[239] ?? DecodeAndCache(239, 2354, 11);
    }

    public static string GetText240()
    {
        return Cache[240] ?? DecodeAndCache(240, 2365, 10);
    }

    public static string GetText241()
    {
        return Cache[241] ?? DecodeAndCache(241, 2375, 6);
    }

    public static string GetText242()
    {
        return Cache[242] ?? DecodeAndCache(242, 2381, 10);
    }

    public static string GetText243()
    {
        return Cache[243] ?? DecodeAndCache(243, 2391, 10);
    }

    public static string GetText244()
    {
        return Cache[244] ?? DecodeAndCache(244, 2401, 10);
    }

    public static string GetText245()
    {
        return Cache[245] ?? DecodeAndCache(245, 2411, 10);
    }

    public static string GetText246()
    {
        return Cache[246] ?? DecodeAndCache(246, 2421, 10);
    }

    public static string GetText247()
    {
        return Cache[247] ?? DecodeAndCache(247, 2431, 10);
    }

    public static string GetText248()
    {
        return Cache[248] ?? DecodeAndCache(248, 2441, 10);
    }

    public static string GetText249()
    {
        return Cache[249] ?? DecodeAndCache(249, 2451, 10);
    }

    public static string GetText250()
    {
        return Cache[250] ?? DecodeAndCache(250, 2461, 13);
    }

    public static string GetText251()
    {
        return Cache[251] ?? DecodeAndCache(251, 2474, 13);
    }

    public static string GetText252()
    {
        return Cache[252] ?? DecodeAndCache(252, 2487, 13);
    }

    public static string GetText253()
    {
        return Cache[253] ?? DecodeAndCache(253, 2500, 13);
    }

    public static string GetText254()
    {
        return Cache[254] ?? DecodeAndCache(254, 2513, 16);
    }

    public static string GetText255()
    {
        return Cache[255] ?? DecodeAndCache(255, 2529, 15);
    }

    public static string GetText256()
    {
        return Cache[256] ?? DecodeAndCache(256, 2544, 11);
    }

    public static string GetText257()
    {
        return Cache[257] ?? DecodeAndCache(257, 2555, 11);
    }

    public static string GetText258()
    {
        return Cache[258] ?? DecodeAndCache(258, 2566, 11);
    }

    public static string GetText259()
    {
        return Cache[259] ?? DecodeAndCache(259, 2577, 11);
    }

    public static string GetText260()
    {
        return Cache[260] ?? DecodeAndCache(260, 2588, 11);
    }

    public static string GetText261()
    {
        return Cache[261] ?? DecodeAndCache(261, 2599, 11);
    }

    public static string GetText262()
    {
        return Cache[262] ?? DecodeAndCache(262, 2610, 14);
    }

    public static string GetText263()
    {
        return Cache[263] ?? DecodeAndCache(263, 2624, 14);
    }

    public static string GetText264()
    {
        return Cache[264] ?? DecodeAndCache(264, 2638, 14);
    }

    public static string GetText265()
    {
        return Cache[265] ?? DecodeAndCache(265, 2652, 4);
    }

    public static string GetText266()
    {
        return Cache[266] ?? DecodeAndCache(266, 2656, 5);
    }

    public static string GetText267()
    {
        return Cache[267] ?? DecodeAndCache(267, 2661, 5);
    }

    public static string GetText268()
    {
        return Cache[268] ?? DecodeAndCache(268, 2666, 5);
    }

    public static string GetText269()
    {
        return Cache[269] ?? DecodeAndCache(269, 2671, 5);
    }

    public static string GetText270()
    {
        return Cache[270] ?? DecodeAndCache(270, 2676, 5);
    }

    public static string GetText271()
    {
        return Cache[271] ?? DecodeAndCache(271, 2681, 5);
    }

    public static string GetText272()
    {
        return Cache[272] ?? DecodeAndCache(272, 2686, 5);
    }

    public static string GetText273()
    {
        return Cache[273] ?? DecodeAndCache(273, 2691, 12);
    }

    public static string GetText274()
    {
        return Cache[274] ?? DecodeAndCache(274, 2703, 12);
    }

    public static string GetText275()
    {
        return Cache[275] ?? DecodeAndCache(275, 2715, 12);
    }

    public static string GetText276()
    {
        return Cache[276] ?? DecodeAndCache(276, 2727, 12);
    }

    public static string GetText277()
    {
        return Cache[277] ?? DecodeAndCache(277, 2739, 12);
    }

    public static string GetText278()
    {
        return Cache[278] ?? DecodeAndCache(278, 2751, 9);
    }

    public static string GetText279()
    {
        return Cache[279] ?? DecodeAndCache(279, 2760, 9);
    }

    public static string GetText280()
    {
        return Cache[280] ?? DecodeAndCache(280, 2769, 9);
    }

    public static string GetText281()
    {
        return Cache[281] ?? DecodeAndCache(281, 2778, 9);
    }

    public static string GetText282()
    {
        return Cache[282] ?? DecodeAndCache(282, 2787, 8);
    }

    public static string GetText283()
    {
        return Cache[283] ?? DecodeAndCache(283, 2795, 8);
    }

    public static string GetText284()
    {
        return Cache[284] ?? DecodeAndCache(284, 2803, 1);
    }

    public static string GetText285()
    {
        return Cache[285] ?? DecodeAndCache(285, 2804, 5);
    }

    public static string GetText286()
    {
        return Cache[286] ?? DecodeAndCache(286, 2809, 4);
    }

    public static string GetText287()
    {
        return Cache[287] ?? DecodeAndCache(287, 2813, 6);
    }

    public static string GetText288()
    {
        return Cache[288] ?? DecodeAndCache(288, 2819, 67);
    }

    public static string GetText289()
    {
        return Cache[289] ?? DecodeAndCache(289, 2886, 60);
    }

    public static string GetText290()
    {
        return Cache[290] ?? DecodeAndCache(290, 2946, 10);
    }

    public static string GetText291()
    {
        return Cache[291] ?? DecodeAndCache(291, 2956, 13);
    }

    public static string GetText292()
    {
        return Cache[292] ?? DecodeAndCache(292, 2969, 2);
    }

    public static string GetText293()
    {
        return Cache[293] ?? DecodeAndCache(293, 2971, 2);
    }

    public static string GetText294()
    {
        return Cache[294] ?? DecodeAndCache(294, 2973, 2);
    }

    public static string GetText295()
    {
        return Cache[295] ?? DecodeAndCache(295, 2975, 2);
    }

    public static string GetText296()
    {
        return Cache[296] ?? DecodeAndCache(296, 2977, 2);
    }

    public static string GetText297()
    {
        return Cache[297] ?? DecodeAndCache(297, 2979, 3);
    }

    public static string GetText298()
    {
        return Cache[298] ?? DecodeAndCache(298, 2982, 7);
    }

    public static string GetText299()
    {
        return Cache[299] ?? DecodeAndCache(299, 2989, 5);
    }

    public static string GetText300()
    {
        return Cache[300] ?? DecodeAndCache(300, 2994, 14);
    }

    public static string GetText301()
    {
        return Cache[301] ?? DecodeAndCache(301, 3008, 7);
    }

    public static string GetText302()
    {
        return Cache[302] ?? DecodeAndCache(302, 3015, 7);
    }

    public static string GetText303()
    {
        return Cache[303] ?? DecodeAndCache(303, 3022, 13);
    }

    public static string GetText304()
    {
        return Cache[304] ?? DecodeAndCache(304, 3035, 22);
    }

    public static string GetText305()
    {
        return Cache[305] ?? DecodeAndCache(305, 3057, 8);
    }

    public static string GetText306()
    {
        return Cache[306] ?? DecodeAndCache(306, 3065, 10);
    }

    public static string GetText307()
    {
        return Cache[307] ?? DecodeAndCache(307, 3075, 23);
    }

    public static string GetText308()
    {
        return Cache[308] ?? DecodeAndCache(308, 3098, 19);
    }

    public static string GetText309()
    {
        return Cache[309] ?? DecodeAndCache(309, 3117, 20);
    }

    public static string GetText310()
    {
        return Cache[310] ?? DecodeAndCache(310, 3137, 7);
    }

    public static string GetText311()
    {
        return Cache[311] ?? DecodeAndCache(311, 3144, 6);
    }

    public static string GetText312()
    {
        return Cache[312] ?? DecodeAndCache(312, 3150, 6);
    }

    public static string GetText313()
    {
        return Cache[313] ?? DecodeAndCache(313, 3156, 7);
    }

    public static string GetText314()
    {
        return Cache[314] ?? DecodeAndCache(314, 3163, 5);
    }

    public static string GetText315()
    {
        return Cache[315] ?? DecodeAndCache(315, 3168, 5);
    }

    public static string GetText316()
    {
        return Cache[316] ?? DecodeAndCache(316, 3173, 7);
    }

    public static string GetText317()
    {
        return Cache[317] ?? DecodeAndCache(317, 3180, 7);
    }

    public static string GetText318()
    {
        return Cache[318] ?? DecodeAndCache(318, 3187, 5);
    }

    public static string GetText319()
    {
        return Cache[319] ?? DecodeAndCache(319, 3192, 14);
    }

    public static string GetText320()
    {
        return Cache[320] ?? DecodeAndCache(320, 3206, 5);
    }

    public static string GetText321()
    {
        return Cache[321] ?? DecodeAndCache(321, 3211, 3);
    }

    public static string GetText322()
    {
        return Cache[322] ?? DecodeAndCache(322, 3214, 7);
    }

    public static string GetText323()
    {
        return Cache[323] ?? DecodeAndCache(323, 3221, 7);
    }

    public static string GetText324()
    {
        return Cache[324] ?? DecodeAndCache(324, 3228, 4);
    }

    public static string GetText325()
    {
        return Cache[325] ?? DecodeAndCache(325, 3232, 8);
    }

    public static string GetText326()
    {
        return Cache[326] ?? DecodeAndCache(326, 3240, 8);
    }

    public static string GetText327()
    {
        return Cache[327] ?? DecodeAndCache(327, 3248, 8);
    }

    public static string GetText328()
    {
        return Cache[328] ?? DecodeAndCache(328, 3256, 7);
    }

    public static string GetText329()
    {
        return Cache[329] ?? DecodeAndCache(329, 3263, 6);
    }

    public static string GetText330()
    {
        return Cache[330] ?? DecodeAndCache(330, 3269, 7);
    }

    public static string GetText331()
    {
        return Cache[331] ?? DecodeAndCache(331, 3276, 15);
    }

    public static string GetText332()
    {
        return Cache[332] ?? DecodeAndCache(332, 3291, 13);
    }

    public static string GetText333()
    {
        return Cache[333] ?? DecodeAndCache(333, 3304, 13);
    }

    public static string GetText334()
    {
        return Cache[334] ?? DecodeAndCache(334, 3317, 12);
    }

    public static string GetText335()
    {
        return Cache[335] ?? DecodeAndCache(335, 3329, 7);
    }

    public static string GetText336()
    {
        return Cache[336] ?? DecodeAndCache(336, 3336, 14);
    }

    public static string GetText337()
    {
        return Cache[337] ?? DecodeAndCache(337, 3350, 115);
    }

    public static string GetText338()
    {
        return Cache[338] ?? DecodeAndCache(338, 3465, 4);
    }

    public static string GetText339()
    {
        return Cache[339] ?? DecodeAndCache(339, 3469, 8);
    }

    public static string GetText340()
    {
        return Cache[340] ?? DecodeAndCache(340, 3477, 9);
    }

    public static string GetText341()
    {
        return Cache[341] ?? DecodeAndCache(341, 3486, 4);
    }

    public static string GetText342()
    {
        return Cache[342] ?? DecodeAndCache(342, 3490, 2);
    }

    public static string GetText343()
    {
        return Cache[343] ?? DecodeAndCache(343, 3492, 64);
    }

    public static string GetText344()
    {
        return Cache[344] ?? DecodeAndCache(344, 3556, 49);
    }

    public static string GetText345()
    {
        return Cache[345] ?? DecodeAndCache(345, 3605, 21);
    }

    public static string GetText346()
    {
        return Cache[346] ?? DecodeAndCache(346, 3626, 42);
    }

    public static string GetText347()
    {
        return Cache[347] ?? DecodeAndCache(347, 3668, 2);
    }

    public static string GetText348()
    {
        return Cache[348] ?? DecodeAndCache(348, 3670, 15);
    }

    public static string GetText349()
    {
        return Cache[349] ?? DecodeAndCache(349, 3685, 14);
    }

    public static string GetText350()
    {
        return Cache[350] ?? DecodeAndCache(350, 3699, 2);
    }

    public static string GetText351()
    {
        return Cache[351] ?? DecodeAndCache(351, 3701, 11);
    }

    public static string GetText352()
    {
        return Cache[352] ?? DecodeAndCache(352, 3712, 14);
    }

    public static string GetText353()
    {
        return Cache[353] ?? DecodeAndCache(353, 3726, 40);
    }

    public static string GetText354()
    {
        return Cache[354] ?? DecodeAndCache(354, 3766, 15);
    }

    public static string GetText355()
    {
        return Cache[355] ?? DecodeAndCache(355, 3781, 42);
    }

    public static string GetText356()
    {
        return Cache[356] ?? DecodeAndCache(356, 3823, 17);
    }

    public static string GetText357()
    {
        return Cache[357] ?? DecodeAndCache(357, 3840, 46);
    }

    public static string GetText358()
    {
        return Cache[358] ?? DecodeAndCache(358, 3886, 20);
    }

    public static string GetText359()
    {
        return Cache[359] ?? DecodeAndCache(359, 3906, 40);
    }

    public static string GetText360()
    {
        return Cache[360] ?? DecodeAndCache(360, 3946, 15);
    }

    public static string GetText361()
    {
        return Cache[361] ?? DecodeAndCache(361, 3961, 33);
    }

    public static string GetText362()
    {
        return Cache[362] ?? DecodeAndCache(362, 3994, 17);
    }

    public static string GetText363()
    {
        return Cache[363] ?? DecodeAndCache(363, 4011, 28);
    }

    public static string GetText364()
    {
        return Cache[364] ?? DecodeAndCache(364, 4039, 16);
    }

    public static string GetText365()
    {
        return Cache[365] ?? DecodeAndCache(365, 4055, 122);
    }

    public static string GetText366()
    {
        return Cache[366] ?? DecodeAndCache(366, 4177, 229);
    }

    public static string GetText367()
    {
        return Cache[367] ?? DecodeAndCache(367, 4406, 94);
    }

    public static string GetText368()
    {
        return Cache[368] ?? DecodeAndCache(368, 4500, 87);
    }

    public static string GetText369()
    {
        return Cache[369] ?? DecodeAndCache(369, 4587, 12);
    }

    public static string GetText370()
    {
        return Cache[370] ?? DecodeAndCache(370, 4599, 11);
    }

    public static string GetText371()
    {
        return Cache[371] ?? DecodeAndCache(371, 4610, 5);
    }

    public static string GetText372()
    {
        return Cache[372] ?? DecodeAndCache(372, 4615, 9);
    }

    public static string GetText373()
    {
        return Cache[373] ?? DecodeAndCache(373, 4624, 37);
    }

    public static string GetText374()
    {
        return Cache[374] ?? DecodeAndCache(374, 4661, 26);
    }

    public static string GetText375()
    {
        return Cache[375] ?? DecodeAndCache(375, 4687, 39);
    }

    public static string GetText376()
    {
        return Cache[376] ?? DecodeAndCache(376, 4726, 32);
    }

    public static string GetText377()
    {
        return Cache[377] ?? DecodeAndCache(377, 4758, 2);
    }

    public static string GetText378()
    {
        return Cache[378] ?? DecodeAndCache(378, 4760, 22);
    }

    public static string GetText379()
    {
        return Cache[379] ?? DecodeAndCache(379, 4782, 15);
    }

    public static string GetText380()
    {
        return Cache[380] ?? DecodeAndCache(380, 4797, 1);
    }

    public static string GetText381()
    {
        return Cache[381] ?? DecodeAndCache(381, 4798, 29);
    }

    public static string GetText382()
    {
        return Cache[382] ?? DecodeAndCache(382, 4827, 15);
    }

    public static string GetText383()
    {
        return Cache[383] ?? DecodeAndCache(383, 4842, 20);
    }

    public static string GetText384()
    {
        return Cache[384] ?? DecodeAndCache(384, 4862, 149);
    }

    public static string GetText385()
    {
        return Cache[385] ?? DecodeAndCache(385, 5011, 92);
    }

    public static string GetText386()
    {
        return Cache[386] ?? DecodeAndCache(386, 5103, 56);
    }

    public static string GetText387()
    {
        return Cache[387] ?? DecodeAndCache(387, 5159, 15);
    }
} // class StringTable

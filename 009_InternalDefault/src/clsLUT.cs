/*
 * Builds 256-entry integer lookup tables for the five color schemes named by the nested eTypesLUT
 * enumeration. FillLUT is the only public entry point: it switches on the requested type and
 * returns the array from one private builder, or null for a value that names none of the five.
 * SpectrumLUT computes its entries at run time by stepping three packed channels around a cycle.
 * FireLUT, IceLUT, ICALUT and JetLUT each assign fixed constants one index at a time. No builder
 * keeps state between calls; each allocates a fresh array, so the caller owns the result and may
 * change it.
 */
namespace InternalDefault
{
    /// <summary>
    /// Represents the LUT class.
    /// </summary>
    public class clsLUT
    {
        #region enum eTypesLUT

        /// <summary>
        /// Represents one of the embedded lookup table(LUT) types.
        /// </summary>
        public enum eTypesLUT
        {
            /// <summary>
            /// Spectrum LUT
            /// </summary>
            Spectrum = 0,
            /// <summary>
            /// Fire LUT
            /// </summary>
            Fire,
            /// <summary>
            /// Ice LUT
            /// </summary>
            Ice,
            /// <summary>
            /// ICA LUT
            /// </summary>
            ICA,
            /// <summary>
            /// Jet LUT
            /// </summary>
            Jet,
        }
        #endregion

        /// <summary>
        /// Fills the LUT with values.
        /// </summary>
        /// <param name="LUT">The LUT.</param>
        /// <returns></returns>
        public static int[] FillLUT(eTypesLUT LUT)
        {
            // Every case returns at once, so no case falls through and no break is needed. The
            // order of the cases does not matter and differs from the declaration order of
            // eTypesLUT, where Spectrum is 0, Fire 1, Ice 2, ICA 3 and Jet 4.
            switch (LUT)
            {
                // Fire has the value 1 in eTypesLUT, so FillLUT((eTypesLUT)1) reaches this case
                // and returns FireLUT's table.
                case eTypesLUT.Fire:                    
                    return FireLUT();                 
                // Spectrum is declared as 0, which is also the default value of any eTypesLUT
                // field or variable, so a selector that was never set yields this table. It is the
                // only table computed by a loop rather than written out.
                case eTypesLUT.Spectrum:
                    return SpectrumLUT();                  
                // IceLUT, like the other fixed builders, refills its array from literals on every
                // call, so repeated calls return arrays with equal contents that are still
                // distinct objects.
                case eTypesLUT.Ice:
                    return IceLUT();                    
                case eTypesLUT.ICA:
                    return ICALUT();                   
                // Jet is the last member, with value 4. A member added to eTypesLUT needs its own
                // case here; otherwise FillLUT returns null for it.
                case eTypesLUT.Jet:                   
                    return JetLUT();                           
            }
            // Reached only when LUT holds a number that none of the five cases names, such as
            // (eTypesLUT)5 or (eTypesLUT)(-1), because C# allows any integer to be cast to an enum
            // type. Callers that may pass such values must check for null before indexing the
            // result.
            return null;
        }

        #region LUT Values

        /// <summary>
        /// Gets the Spectrum LUT.
        /// </summary>
        /// <returns>The Spectrum LUT.</returns>
        private static int[] SpectrumLUT()
        {
            // A new array is allocated per call. With the step of 6 and the clamps below, every
            // index from 0 to 255 is written exactly once, so no entry keeps its default 0.
            int[] LUT = new int[256];
            // R, G and B carry the current color from one pass to the next. Each entry is written
            // as (R << 16) + (G << 8) + B, so red fills bits 16 to 23, green bits 8 to 15 and blue
            // bits 0 to 7. Starting at 255, 0, 0 gives LUT[0] = 255 << 16 = 16711680.
            int R = 255;
            int G = 0;
            // At the top of every pass at least one channel is 0. The if/else-if chain below
            // depends on this: it tests B, then R, then G for zero to decide which of three phases
            // is running.
            int B = 0;
            // for each single index in the LUT
            for (int i = 0; i < 256; i++)
            {                
                // blending associated to the channel Z
                if(B==0)
                {
                    // While B is 0 the phase has two halves. As long as R exceeds G, green climbs
                    // from 0 while red stays at 255; this covers indices 0 to 42. Once G is no
                    // longer below R, red falls while green stays at 255.
                    if(R>G)
                    {
                        // x axis  of the palette := 255,0,0 associated to r,g,b respectivelly
                        LUT[i] = (R << 16) + (G << 8) + B;
                        // color index (increasing) for x axis towards the palette's interior
                        G += 6;
                        // G rises in steps of 6, so it holds 252 after index 42 is written (6 ×
                        // 42). The next step gives 258, which this test catches.
                        if (G >= 255)
                        {
                            // Clamping keeps G within one byte before it is next written. A value
                            // of 258 shifted left by 8 would carry into the red bits.
                            G = 255;
                            // Dropping R to 252 makes R > G false on the next pass, so index 43 is
                            // written by the falling-red half as 252, 255, 0 = 16579584. As a
                            // result, no entry has both R and G at 255.
                            R = 252;                            
                        }
                        // The continue skips the remaining tests. Here i advances only through the
                        // for header, so this pass writes exactly one entry.
                        continue;
                    }
                    else
                    {

                        // z axis of the palette := 0,255,0 associated to r,g,b respectivelly
                        LUT[i] = (R << 16) + (G << 8) + B;
                        // color index (decreasing) for z axis towards the palette's interior
                        R -= 6;
                        // R falls from 252 in steps of 6. The entry written with R = 6 is index 84
                        // (43 + 41); the decrement after it yields 0, which this test catches.
                        if (R <= 0)
                        {
                            // The change of phase is made by hand: the channels are set to 0, 255,
                            // 0, and that color is written straight away instead of on the next
                            // pass.
                            G = 255;
                            R = 0;
                            B = 0;
                            // Advancing i inside the loop writes index 85 in this same pass. The
                            // for header then moves on to 86, so index 85 is not written twice.
                            // This relies on i being below 255 here, which holds with the current
                            // steps.
                            i++;
                            // This writes LUT[85] = 255 << 8 = 65280, the only entry in which
                            // green alone is at 255.
                            LUT[i] = (R << 16) + (G << 8) + B;
                            // Making B nonzero is what moves the next pass into the R == 0 branch.
                            // If B stayed 0, every pass would take the B == 0 path again, since R
                            // > G stays false, and the later phases would never be reached.
                            B += 6;
                            continue;
                        }
                        // This is reached while R is still positive, so the next pass stays in the
                        // falling-red half.
                        continue;
                    }
                }
                else if(R==0)
                {
                    // In the R == 0 phase, blue first climbs while G stays at 255: B is 6 at index
                    // 86 and 252 at index 127. Green falls once B has been clamped above G.
                    if(G>B)
                    {
                        // z axis
                        LUT[i] = (R << 16) + (G << 8) + B;
                        // color index (increasing) for z axis towards the palette's interior
                        B += 6;
                        // B goes from 252 to 258 after index 127, and the clamp keeps it inside
                        // the low byte.
                        if (B >= 255)
                        {
                            B = 255;
                            // This uses the same device as the red clamp. G = 252 makes G > B
                            // false on the next pass, so index 128 holds 0, 252, 255 = 64767 and
                            // no entry has both G and B at 255.
                            G = 252;                           
                        }
                        // B stays between 6 and 255 and R stays 0 throughout this phase, so the R
                        // == 0 test keeps matching until the phase is changed by hand below.
                        continue;
                    }
                    else
                    {
                        // z axis
                        LUT[i] = (R << 16) + (G << 8) + B;
                        // color index (decreasing) for z axis towards the palette's interior
                        G -= 6;
                        // G falls from 252 at index 128 to 6 at index 169 (128 + 41). The next
                        // decrement reaches 0.
                        if (G <= 0)
                        {
                            G = 0;
                            R = 0;
                            B = 255;
                            // The extra increment writes index 170 as 0, 0, 255 = 255 in this
                            // pass, and the for header then continues at 171.
                            i++;
                            LUT[i] = (R << 16) + (G << 8) + B;
                            // Setting R to 6 means the next pass skips both B == 0 (B is 255) and
                            // R == 0, so control enters the G == 0 branch.
                            R += 6;
                            continue;
                        }
                        // Green is still positive here, so the falling-green half continues on the
                        // next pass.
                        continue;
                    }
                }
                else if(G==0)
                {
                    // In the G == 0 phase, red climbs while B stays at 255, from R = 6 at index
                    // 171 to R = 252 at index 212. Blue falls after that.
                    if(B>R)
                    {
                        // y axis
                        LUT[i] = (R << 16) + (G << 8) + B;
                        // color index (increasing) for y axis towards the palette's interior
                        R += 6;
                        // After index 212, R steps from 252 to 258 and is clamped to 255.
                        if (R >= 255)
                        {
                            R = 255;
                            // B = 252 makes B > R false on the next pass, so index 213 holds 255,
                            // 0, 252 = 16711932 and no entry has both R and B at 255.
                            B = 252;
                           
                        }
                        // The next pass keeps G at 0, so it returns to this branch and takes the
                        // falling-blue half once the clamp has run.
                        continue;
                    }
                    else
                    {
                        // y axis
                        LUT[i] = (R << 16) + (G << 8) + B;
                        // color index (decreasing) for y axis towards the palette's interior
                        B -= 6;
                        // end of the y axis from the palette
                        if (B <= 0)
                        {
                            // At this point i is 254, because B falls from 252 at index 213 to 6
                            // at index 254. The channels return to the starting color.
                            G = 0;
                            R = 255;
                            B = 0;
                            // The in-loop increments land at 85, 170 and 255 only because of the
                            // step of 6 and the 252 restarts. Changing either shifts these
                            // indices, and an increment here at i = 255 would write LUT[256] and
                            // throw IndexOutOfRangeException.
                            i++;
                            // Index 255 gets 16711680, the same value as LUT[0], so the table ends
                            // on the color it starts with. No channel is nudged afterwards because
                            // the for header ends the loop.
                            LUT[i] = (R << 16) + (G << 8) + B;
                            continue;
                        }
                        continue;
                    }
                }
                continue;
            } // endfor
            // The result is the array allocated above, filled from 16711680 at index 0 through the
            // green and blue corners and back to 16711680 at index 255.
            return (LUT);
        } // endSpectrum

        /// <summary>
        /// Gets the Fire LUT.
        /// </summary>
        /// <returns>The Fire LUT.</returns>
        private static int[] FireLUT()
        {
            // the output LUT of integer type
            int[] LUT = new int[256];
            // The fixed builders assign literals index by index. Every entry in these tables lies
            // between 0 and 16777215, the range that (R << 16) + (G << 8) + B covers in
            // SpectrumLUT for channels from 0 to 255. Fire starts at 0, and its first sixteen
            // entries all stay below 256.
            LUT[0] = 0;
            LUT[1] = 7;
            LUT[2] = 15;
            LUT[3] = 22;
            LUT[4] = 30;
            LUT[5] = 38;
            LUT[6] = 45;
            LUT[7] = 53;
            LUT[8] = 61;
            // From index 9 the increments shrink from 7 or 8 per index (0, 7, 15, 22, ...) to 4 or
            // 5 per index (61, 65, 69, 74, ...).
            LUT[9] = 65;
            LUT[10] = 69;
            LUT[11] = 74;
            LUT[12] = 78;
            LUT[13] = 82;
            LUT[14] = 87;
            LUT[15] = 91;

            // At index 16 the value jumps from 91 to 65632, and the next entries rise by about
            // 196612 each (65632, 262244, 458856, ...). Consecutive Fire entries can therefore
            // differ by far more than one unit.
            LUT[16] = 65632;
            LUT[17] = 262244;
            LUT[18] = 458856;
            LUT[19] = 655468;
            LUT[20] = 852081;
            LUT[21] = 1048693;
            LUT[22] = 1245305;
            /// l[23]
            LUT[23] = 1441917;
            /// l[24]
            LUT[24] = 1638530;
            /// l[25]
            LUT[25] = 1835142;
            /// l[26]
            LUT[26] = 2031754;
            /// l[27]
            LUT[27] = 2228367;
            /// l[28]
            LUT[28] = 2424979;
            /// l[29]
            LUT[29] = 2621591;
            /// l[30]
            LUT[30] = 2818204;
            /// l[31]
            LUT[31] = 3014816;
            /// l[32]
            LUT[32] = 3211429;
            /// l[33]
            LUT[33] = 3408040;
            /// l[34]
            LUT[34] = 3604651;
            /// l[35]
            LUT[35] = 3801263;
            /// l[36]
            LUT[36] = 3997874;
            /// l[37]
            LUT[37] = 4194485;
            /// l[38]
            LUT[38] = 4391097;
            /// l[39]
            LUT[39] = 4587708;
            /// l[40]
            LUT[40] = 4784320;
            /// l[41]
            LUT[41] = 4980931;
            /// l[42]
            LUT[42] = 5177543;
            /// l[43]
            LUT[43] = 5374154;
            /// l[44]
            LUT[44] = 5570766;
            /// l[45]
            LUT[45] = 5767377;
            /// l[46]
            LUT[46] = 5963989;
            /// l[47]
            LUT[47] = 6160600;
            /// l[48]
            LUT[48] = 6422748;
            /// l[49]
            LUT[49] = 6619356;
            /// l[50]
            LUT[50] = 6815965;
            /// l[51]
            LUT[51] = 7012574;
            /// l[52]
            LUT[52] = 7209183;
            /// l[53]
            LUT[53] = 7405792;
            /// l[54]
            LUT[54] = 7602401;
            /// l[55]
            LUT[55] = 7799010;
            /// l[56]
            LUT[56] = 7995619;
            /// l[57]
            LUT[57] = 8192224;
            /// l[58]
            LUT[58] = 8388830;
            /// l[59]
            LUT[59] = 8585436;
            /// l[60]
            LUT[60] = 8782042;
            /// l[61]
            LUT[61] = 8978648;
            /// l[62]
            LUT[62] = 9175254;
            /// l[63]
            LUT[63] = 9371860;
            /// l[64]
            LUT[64] = 9568466;
            /// l[65]
            LUT[65] = 9699534;
            /// l[66]
            LUT[66] = 9830602;
            /// l[67]
            LUT[67] = 9961671;
            /// l[68]
            LUT[68] = 10092739;
            /// l[69]
            LUT[69] = 10223807;
            /// l[70]
            LUT[70] = 10354876;
            /// l[71]
            LUT[71] = 10485944;
            /// l[72]
            LUT[72] = 10617013;
            /// l[73]
            LUT[73] = 10682545;
            /// l[74]
            LUT[74] = 10748077;
            /// l[75]
            LUT[75] = 10879145;
            /// l[76]
            LUT[76] = 10944678;
            /// l[77]
            LUT[77] = 11010210;
            /// l[78]
            LUT[78] = 11141278;
            /// l[79]
            LUT[79] = 11206810;
            /// l[80]
            LUT[80] = 11337879;
            /// l[81]
            LUT[81] = 11403411;
            /// l[82]
            LUT[82] = 11468943;
            /// l[83]
            LUT[83] = 11600012;
            /// l[84]
            LUT[84] = 11665544;
            /// l[85]
            LUT[85] = 11731076;
            /// l[86]
            LUT[86] = 11862145;
            /// l[87]
            LUT[87] = 11927677;
            /// l[88]
            LUT[88] = 12058746;
            /// l[89]
            LUT[89] = 12124278;
            /// l[90]
            LUT[90] = 12189810;
            /// l[91]
            LUT[91] = 12320879;
            /// l[92]
            LUT[92] = 12386411;
            /// l[93]
            LUT[93] = 12451943;
            /// l[94]
            LUT[94] = 12583012;
            /// l[95]
            LUT[95] = 12648544;
            /// l[96]
            LUT[96] = 12779613;
            /// l[97]
            LUT[97] = 12845401;
            /// l[98]
            LUT[98] = 12976981;
            /// l[99]
            LUT[99] = 13043026;
            /// l[100]
            LUT[100] = 13174606;
            /// l[101]
            LUT[101] = 13240394;
            /// l[102]
            LUT[102] = 13371975;
            /// l[103]
            LUT[103] = 13438019;
            /// l[104]
            LUT[104] = 13569600;
            /// l[105]
            LUT[105] = 13635644;
            /// l[106]
            LUT[106] = 13701944;
            /// l[107]
            LUT[107] = 13767989;
            /// l[108]
            LUT[108] = 13899825;
            /// l[109]
            LUT[109] = 13966125;
            /// l[110]
            LUT[110] = 14032170;
            /// l[111]
            LUT[111] = 14098470;
            /// l[112]
            LUT[112] = 14230307;
            /// l[113]
            LUT[113] = 14296351;
            /// l[114]
            LUT[114] = 14428187;
            /// l[115]
            LUT[115] = 14494487;
            /// l[116]
            LUT[116] = 14626324;
            /// l[117]
            LUT[117] = 14692368;
            /// l[118]
            LUT[118] = 14824204;
            /// l[119]
            LUT[119] = 14890504;
            /// l[120]
            LUT[120] = 15022341;
            /// l[121]
            LUT[121] = 15088388;
            /// l[122]
            LUT[122] = 15154691;
            /// l[123]
            LUT[123] = 15286531;
            /// l[124]
            LUT[124] = 15352834;
            /// l[125]
            LUT[125] = 15418881;
            /// l[126]
            LUT[126] = 15550721;
            /// l[127]
            LUT[127] = 15617024;
            /// l[128]
            LUT[128] = 15748864;
            /// l[129]
            LUT[129] = 15814912;
            /// l[130]
            LUT[130] = 15946752;
            /// l[131]
            LUT[131] = 16013056;
            /// l[132]
            LUT[132] = 16144896;
            /// l[133]
            LUT[133] = 16210944;
            /// l[134]
            LUT[134] = 16342784;
            /// l[135]
            LUT[135] = 16409088;
            /// l[136]
            LUT[136] = 16540928;
            /// l[137]
            LUT[137] = 16541440;
            /// l[138]
            LUT[138] = 16541952;
            /// l[139]
            LUT[139] = 16608000;
            /// l[140]
            LUT[140] = 16608512;
            /// l[141]
            LUT[141] = 16609024;
            /// l[142]
            LUT[142] = 16675072;
            /// l[143]
            LUT[143] = 16675584;
            /// l[144]
            LUT[144] = 16741632;
            /// l[145]
            LUT[145] = 16742144;
            /// l[146]
            LUT[146] = 16742656;
            /// l[147]
            LUT[147] = 16743168;
            /// l[148]
            LUT[148] = 16743680;
            /// l[149]
            LUT[149] = 16744192;
            /// l[150]
            LUT[150] = 16744704;
            /// l[151]
            LUT[151] = 16745216;
            /// l[152]
            LUT[152] = 16745728;
            /// l[153]
            LUT[153] = 16745984;
            /// l[154]
            LUT[154] = 16746496;
            /// l[155]
            LUT[155] = 16747008;
            /// l[156]
            LUT[156] = 16747520;
            /// l[157]
            LUT[157] = 16747776;
            /// l[158]
            LUT[158] = 16748288;
            /// l[159]
            LUT[159] = 16748800;
            /// l[160]
            LUT[160] = 16749312;
            /// l[161]
            LUT[161] = 16749568;
            /// l[162]
            LUT[162] = 16750080;
            /// l[163]
            LUT[163] = 16750592;
            /// l[164]
            LUT[164] = 16751104;
            /// l[165]
            LUT[165] = 16751360;
            /// l[166]
            LUT[166] = 16751872;
            /// l[167]
            LUT[167] = 16752384;
            /// l[168]
            LUT[168] = 16752896;
            /// l[169]
            LUT[169] = 16753152;
            /// l[170]
            LUT[170] = 16753664;
            /// l[171]
            LUT[171] = 16754176;
            /// l[172]
            LUT[172] = 16754688;
            /// l[173]
            LUT[173] = 16754944;
            /// l[174]
            LUT[174] = 16755456;
            /// l[175]
            LUT[175] = 16755968;
            /// l[176]
            LUT[176] = 16756480;
            /// l[177]
            LUT[177] = 16756736;
            /// l[178]
            LUT[178] = 16757248;
            /// l[179]
            LUT[179] = 16757760;
            /// l[180]
            LUT[180] = 16758272;
            /// l[181]
            LUT[181] = 16758784;
            /// l[182]
            LUT[182] = 16759296;
            /// l[183]
            LUT[183] = 16759808;
            /// l[184]
            LUT[184] = 16760320;
            /// l[185]
            LUT[185] = 16760576;
            /// l[186]
            LUT[186] = 16761088;
            /// l[187]
            LUT[187] = 16761600;
            /// l[188]
            LUT[188] = 16762112;
            /// l[189]
            LUT[189] = 16762624;
            /// l[190]
            LUT[190] = 16763136;
            /// l[191]
            LUT[191] = 16763648;
            /// l[192]
            LUT[192] = 16764160;
            /// l[193]
            LUT[193] = 16764416;
            /// l[194]
            LUT[194] = 16764928;
            /// l[195]
            LUT[195] = 16765440;
            /// l[196]
            LUT[196] = 16765952;
            /// l[197]
            LUT[197] = 16766208;
            /// l[198]
            LUT[198] = 16766720;
            /// l[199]
            LUT[199] = 16767232;
            /// l[200]
            LUT[200] = 16767744;
            /// l[201]
            LUT[201] = 16768000;
            /// l[202]
            LUT[202] = 16768512;
            /// l[203]
            LUT[203] = 16769024;
            /// l[204]
            LUT[204] = 16769536;
            /// l[205]
            LUT[205] = 16770048;
            /// l[206]
            LUT[206] = 16770560;
            /// l[207]
            LUT[207] = 16771072;
            /// l[208]
            LUT[208] = 16771584;
            /// l[209]
            LUT[209] = 16771844;
            /// l[210]
            LUT[210] = 16772360;
            /// l[211]
            LUT[211] = 16772877;
            /// l[212]
            LUT[212] = 16773393;
            /// l[213]
            LUT[213] = 16773653;
            /// l[214]
            LUT[214] = 16774170;
            /// l[215]
            LUT[215] = 16774686;
            /// l[216]
            LUT[216] = 16775203;
            /// l[217]
            LUT[217] = 16775210;
            /// l[218]
            LUT[218] = 16775474;
            /// l[219]
            LUT[219] = 16775738;
            /// l[220]
            LUT[220] = 16776002;
            /// l[221]
            LUT[221] = 16776266;
            /// l[222]
            LUT[222] = 16776530;
            /// l[223]
            LUT[223] = 16776794;
            /// l[224]
            LUT[224] = 16777058;
            /// l[225]
            LUT[225] = 16777065;
            /// l[226]
            LUT[226] = 16777073;
            /// l[227]
            LUT[227] = 16777081;
            /// l[228]
            LUT[228] = 16777089;
            /// l[229]
            LUT[229] = 16777096;
            /// l[230]
            LUT[230] = 16777104;
            /// l[231]
            LUT[231] = 16777112;
            /// l[232]
            LUT[232] = 16777120;
            /// l[233]
            LUT[233] = 16777127;
            // l[234]
            LUT[234] = 16777135;
            /// l[235]
            LUT[235] = 16777143;
            /// l[236]
            LUT[236] = 16777151;
            /// l[237]
            LUT[237] = 16777159;
            /// l[238]
            LUT[238] = 16777167;
            /// l[239]
            LUT[239] = 16777175;
            /// l[240]
            LUT[240] = 16777183;
            /// l[241]
            LUT[241] = 16777187;
            /// l[242]
            LUT[242] = 16777191;
            /// l[243]
            LUT[243] = 16777195;
            /// l[244]
            LUT[244] = 16777199;
            /// l[245]
            LUT[245] = 16777203;
            /// l[246]
            LUT[246] = 16777207;
            /// l[247]
            LUT[247] = 16777211;
            /// l[248]
            LUT[248] = 16777215;
            /// l[249]
            LUT[249] = 16777215;
            /// l[250]
            LUT[250] = 16777215;
            /// l[251]
            LUT[251] = 16777215;
            /// l[252]
            LUT[252] = 16777215;
            /// l[253]
            LUT[253] = 16777215;
            /// l[254]
            LUT[254] = 16777215;
            /// l[255]
            LUT[255] = 16777215;
                    
            // After index 22 the entries keep rising. Entries 248 to 255 all hold 16777215, which
            // is (255 << 16) + (255 << 8) + 255, the top of the range above, so the highest eight
            // indices map to one output.
            return LUT;
        }

        /// <summary>
        /// Gets the Ice LUT.
        /// </summary>
        /// <returns>The Ice LUT.</returns>
        private static int[] IceLUT()
        {
            // the output LUT of integer type
            int[] LUT = new int[256];
            // Ice starts at 40076 and, unlike Fire, does not rise throughout. It climbs to index
            // 64, dips, climbs again to index 152, and then mostly falls toward the end.
            LUT[0] = 40076;
            LUT[1] = 40332;
            LUT[2] = 40589;
            LUT[3] = 40846;
            LUT[4] = 41103;
            LUT[5] = 41360;
            LUT[6] =41617 ;
            LUT[7] =41874;
            // The early steps are about 257 per index, with some pairs differing by about 513
            // (41874 to 42387), so the pace is uneven even within the first run.
            LUT[8] = 42387 ;
            LUT[9] = 42644;
            LUT[10] = 42901;
            LUT[11] = 43415;
            LUT[12] = 43672  ;
            LUT[13] = 43929;
            LUT[14] = 44443;
            LUT[15] = 44700;
            LUT[16] = 45214;
            LUT[17] = 45471;
            LUT[18] = 45728;
            LUT[19] = 45985;
            LUT[20] = 46242;
            LUT[21] = 46499;
            LUT[22] = 46756;
            LUT[23] = 47013;
            LUT[24] = 47270;
            // Indices 24 and 25 hold the same value, as do 28 and 29, 32 and 33, and 36 and 37, so
            // neighboring inputs there produce identical outputs.
            LUT[25] = 47270;
            LUT[26] = 47527;
            LUT[27] = 47783;
            LUT[28] = 48040;
            LUT[29] = 48040;
            LUT[30] = 48297;
            LUT[31] = 48553;
            LUT[32] = 48810;
            LUT[33] = 48810;
            LUT[34] = 49067;
            LUT[35] = 49324;
            LUT[36] = 49581;
            LUT[37] = 49581;
            LUT[38] = 49838;
            LUT[39] = 50095;
            LUT[40] = 50352;
            // After index 40 the step size grows sharply. Going from 50352 to 181172 is a rise of
            // 130820, against steps of about 257 before it.
            LUT[41] = 181172;
            LUT[42] = 312248;
            LUT[43] = 508604;
            LUT[44] = 639680;
            LUT[45] = 770756;
            LUT[46] = 967112;
            LUT[47] = 1098188;
            LUT[48] = 1294801;
            LUT[49] = 1359826;
            LUT[50] = 1425107;
            LUT[51] = 1490389;
            LUT[52] = 1621206;
            LUT[53] = 1686487;
            LUT[54] = 1751769;
            LUT[55] = 1817050;
            LUT[56] = 1947868;
            LUT[57] = 2078429;
            LUT[58] = 2274527;
            LUT[59] = 2405345;
            LUT[60] = 2601443;
            LUT[61] = 2797540;
            LUT[62] = 2928358;
            LUT[63] = 3124456;
            LUT[64] = 3320810;
            // Entries 65 to 72 are lower than entry 64, going from 3320810 down to 3187425. The
            // table is therefore not sorted, and a search that assumed ascending values would
            // misplace these indices.
            LUT[65] = 3254760;
            LUT[66] = 3254503;
            LUT[67] = 3254246;
            LUT[68] = 3253989;
            LUT[69] = 3188196;
            LUT[70] = 3187939;
            LUT[71] = 3187682;
            LUT[72] = 3187425;
            // From index 73 the values rise again and exceed entry 64 from this index on, growing
            // by about 261633 per index up to index 87.
            LUT[73] = 3383522;
            LUT[74] = 3645155;
            LUT[75] = 3906789;
            LUT[76] = 4168422;
            LUT[77] = 4430055;
            LUT[78] = 4691689;
            LUT[79] = 4953322;
            LUT[80] = 5214956;
            LUT[81] = 5476333;
            LUT[82] = 5737710;
            LUT[83] = 5999343;
            LUT[84] = 6260721;
            LUT[85] = 6522098;
            LUT[86] = 6783731;
            LUT[87] = 7045108;
            LUT[88] = 7372278;
            // The rise slows from index 89 to steps of about 196097 (7502582, 7698679, ...) and
            // later to about 131328 from index 113.
            LUT[89] = 7502582;
            LUT[90] = 7698679;
            LUT[91] = 7894775;
            LUT[92] = 8090872;
            LUT[93] = 8221176;
            LUT[94] = 8417273;
            LUT[95] = 8613369;
            LUT[96] = 8809466;
            LUT[97] = 9005562;
            LUT[98] = 9201658;
            LUT[99] = 9397754;
            LUT[100] = 9593881;
            LUT[101] = 9790202;
            LUT[102] = 9986298;
            LUT[103] = 10182394;
            LUT[104] = 10378747;
            LUT[105] = 10574842;
            LUT[106] = 10836730;
            LUT[107] = 11032826;
            LUT[108] = 11294714;
            LUT[109] = 11490810;
            LUT[110] = 11752698;
            LUT[111] = 11948794;
            LUT[112] = 12210682;
            LUT[113] = 12276218;
            LUT[114] = 12407546;
            LUT[115] = 12538874;
            LUT[116] = 12670202;
            LUT[117] = 12801274;
            LUT[118] = 12932602;
            LUT[119] = 13063930;
            LUT[120] = 13195258;
            LUT[121] = 13326329;
            LUT[122] = 13457656;
            LUT[123] = 13588728;
            LUT[124] = 13720055;
            LUT[125] = 13851382;
            LUT[126] = 13982454;
            LUT[127] = 14113781;
            LUT[128] = 14245109;
            LUT[129] = 14310643;
            LUT[130] = 14441969;
            LUT[131] = 14507503;
            LUT[132] = 14638829;
            LUT[133] = 14704619;
            LUT[134] = 14835689;
            LUT[135] = 14901479;
            LUT[136] = 15032806;
            LUT[137] = 15098086;
            LUT[138] = 15229158;
            LUT[139] = 15294694;
            LUT[140] = 15425766;
            LUT[141] = 15556582;
            LUT[142] = 15622118;
            LUT[143] = 15753190;
            LUT[144] = 15884262;
            LUT[145] = 15949541;
            LUT[146] = 16015076;
            LUT[147] = 16080611;
            LUT[148] = 16146146;
            LUT[149] = 16211425;
            LUT[150] = 16276960;
            LUT[151] = 16342495;
            LUT[152] = 16408030;
            // From index 153 the entries fall in steps of 2 or 3 (16408030, 16408027, 16408025,
            // ...), and by larger steps such as 259 or 515 further on.
            LUT[153] = 16408027;
            LUT[154] = 16408025;
            LUT[155] = 16408022;
            LUT[156] = 16408020;
            LUT[157] = 16408017;
            LUT[158] = 16408015;
            LUT[159] = 16408012;
            LUT[160] = 16408010;
            LUT[161] = 16407751;
            LUT[162] = 16407748;
            LUT[163] = 16407489;
            LUT[164] = 16407487;
            LUT[165] = 16407484;
            LUT[166] = 16407225;
            LUT[167] = 16407222;
            LUT[168] = 16407220;
            LUT[169] = 16406961;
            LUT[170] = 16406703;
            LUT[171] = 16406701;
            LUT[172] = 16406443;
            LUT[173] = 16406185;
            LUT[174] = 16406183;
            LUT[175] = 16405925;
            LUT[176] = 16405923;
            LUT[177] = 16405408;
            LUT[178] = 16404893;
            LUT[179] = 16404379;
            LUT[180] = 16403864;
            LUT[181] = 16403349;
            LUT[182] = 16402835;
            LUT[183] = 16402320;

            LUT[184] = 16467342;
            LUT[185] = 16401547;
            LUT[186] =16401289 ;
            LUT[187] = 16401286;
            LUT[188] = 16401028;
            LUT[189] = 16400770;
            LUT[190] = 16400767;
            LUT[191] = 16400509;
            LUT[192] = 16400507;
            LUT[193] =16399993;
            LUT[194] = 16399736;
            LUT[195] =16399479;
            LUT[196] = 16399222;
            LUT[197] =16398709 ;
            LUT[198] =16398452 ;
            LUT[199] =16398195 ;
            LUT[200] =16397938 ;
            LUT[201] =16397681 ;
            LUT[202] =16397424 ;
            LUT[203] =16397167 ;
            LUT[204] =16396910 ;
            LUT[205] =16396653 ;
            LUT[206] =16396396 ;
            LUT[207] =16396139 ;
            LUT[208] =16396138 ;
            LUT[209] =16395624 ;
            LUT[210] =16395367 ;
            LUT[211] =16394853 ;
            LUT[212] =16394596 ;
            LUT[213] =16394082 ;
            LUT[214] =16393825 ;
            LUT[215] =16393311 ;
            LUT[216] =16393054 ;
            LUT[217] =16392540 ;

            LUT[218] =16392027 ;
            LUT[219] =16391514 ;
            LUT[220] =16391001 ;
            LUT[221] =16390487 ;
            LUT[222] =16389974 ;
            LUT[223] = 16389461 ;
            LUT[224] = 16454484;
            LUT[225] = 16453713;
            LUT[226] = 16453199;
            LUT[227] = 16452428;
            LUT[228] = 16451914;
            LUT[229] = 16451399;
            LUT[230] = 16450629;
            LUT[231] = 16450114;
            LUT[232] = 16449600;

            // From index 233 the decrease steepens to 65284 or 65541 per index (16449600 to
            // 16384059 is 65541). From index 241 it reaches about 131328.
            LUT[233] = 16384059;
            LUT[234] = 16318774;
            LUT[235] = 16253233;
            LUT[236] =16187949;
            LUT[237] = 16122408;
            LUT[238] = 16057123;
            LUT[239] = 15991582;
            LUT[240] =15926298;
            LUT[241] =15794970;
            LUT[242] =15663898;
            LUT[243] =15598106;
            LUT[244] = 15467034;
            LUT[245] = 15335706;
            LUT[246] = 15270170;
            LUT[247] = 15138842;
            LUT[248] = 15073307;
            // As in Fire, the top indices collapse: entries 248 to 255 all hold 15073307.
            LUT[249] = 15073307;
            LUT[250] =15073307  ;
            LUT[251] = 15073307;
            LUT[252] = 15073307;
            LUT[253] = 15073307;
            LUT[254] = 15073307;
            LUT[255] = 15073307;
           
            // The array is returned with all 256 indices assigned by the literals above.
            return LUT;
        }

        /// <summary>
        /// Gets the ICA LUT.
        /// </summary>
        /// <returns>The ICA LUT.</returns>
        private static int[] ICALUT()
        {
            // the output LUT of integer type
            int[] LUT = new int[256];            
            // ICA falls from 13421823 at index 0 to 0 at index 128 and then rises to 16777164 at
            // index 255. Its smallest value sits at the middle index and both ends are large.
            LUT[0] = 13421823;
            
            // The falling run alternates steps of about 131584 and 66048 (13421823 to 13290239 is
            // 131584; 13290239 to 13224191 is 66048), with the larger step roughly every second or
            // third index.
            LUT[1] = 13290239;
            
            LUT[2] = 13224191;
            
            LUT[3] = 13092607;
            
            LUT[4] = 13026559;
            
            LUT[5] = 12894975;
            
            LUT[6] = 12828927;
            
            LUT[7] = 12762879;
            
            LUT[8] = 12631295;
            
            LUT[9] = 12565503;
            
            LUT[10] = 12433919;
            
            LUT[11] = 12367871;
            
            LUT[12] = 12236287;
            
            LUT[13] = 12170239;
            
            LUT[14] = 12104191;
            
            LUT[15] = 11972607;
            
            LUT[16] = 11906559;
            
            LUT[17] = 11774975;
            
            LUT[18] = 11709183;
            
            LUT[19] = 11643135;
            
            LUT[20] = 11511551;
            
            LUT[21] = 11445503;
            
            LUT[22] = 11313919;
            
            LUT[23] = 11247871;
            
            LUT[24] = 11116287;
            
            LUT[25] = 11050239;
            
            LUT[26] = 10984191;
            
            LUT[27] = 10852863;
            
            LUT[28] = 10786815;
            
            LUT[29] = 10655231;
            
            LUT[30] = 10589183;
            
            LUT[31] = 10523135;
            
            LUT[32] = 10391551;
            
            LUT[33] = 10325503;
            
            LUT[34] = 10193919;
            
            LUT[35] = 10127871;
            
            LUT[36] = 9996543;
            
            LUT[37] = 9930495;
            
            LUT[38] = 9864447;
            
            LUT[39] = 9732863;
            
            LUT[40] = 9666815;
            
            LUT[41] = 9535231;
            
            LUT[42] = 9469183;
            
            LUT[43] = 9403135;
            
            LUT[44] = 9271551;
            
            LUT[45] = 9205759;
            
            LUT[46] = 9074175;
            
            LUT[47] = 9008127;
            
            LUT[48] = 8876543;
            
            LUT[49] = 8810495;
            
            LUT[50] = 8744447;
            
            LUT[51] = 8612863;
            
            LUT[52] = 8546815;
            
            LUT[53] = 8415231;
            
            LUT[54] = 8349439;
            
            LUT[55] = 8283391;
            
            LUT[56] = 8151807;
            
            LUT[57] = 8085759;
            
            LUT[58] = 7954175;
            
            LUT[59] = 7888127;
            
            LUT[60] = 7756543;
            
            LUT[61] = 7690495;
            
            LUT[62] = 7624447;
            
            LUT[63] = 7493119;
            
            LUT[64] = 7427071;
            
            LUT[65] = 7295487;
            
            LUT[66] = 7229439;
            
            LUT[67] = 7163391;
            
            LUT[68] = 7031807;
            
            LUT[69] = 6965759;
            
            LUT[70] = 6834175;
            
            LUT[71] = 6768127;
            
            LUT[72] = 6636799;
            
            LUT[73] = 6570751;
            
            LUT[74] = 6504703;
            
            LUT[75] = 6373119;
            
            LUT[76] = 6307071;
            LUT[77] = 6175487;
            
            LUT[78] = 6109439;
            
            LUT[79] = 6043391;
            
            LUT[80] = 5911807;
            
            LUT[81] = 5846015;
            
            LUT[82] = 5714431;
            
            LUT[83] = 5648383;
            
            LUT[84] = 5516799;
            
            LUT[85] = 5450751;
            
            LUT[86] = 5384703;
            
            LUT[87] = 5253119;
            
            LUT[88] = 5187071;
            
            LUT[89] = 5055487;
            
            LUT[90] = 4989695;
            LUT[91] = 4923647;
            
            LUT[92] = 4792063;
            
            LUT[93] = 4726015;
            
            LUT[94] = 4594431;
            
            LUT[95] = 4528383;
            
            LUT[96] = 4396799;
            
            LUT[97] = 4330751;
            
            LUT[98] = 4264703;
            
            LUT[99] = 4133375;
            
            LUT[100] = 4067327;
            
            LUT[101] = 3935743;
            
            LUT[102] = 3869695;
            
            LUT[103] = 3803647;
            
            LUT[104] = 3672063;
            
            LUT[105] = 3606015;
            
            LUT[106] = 3474431;
            
            LUT[107] = 3408383;
            
            LUT[108] = 3342591;
            
            // From index 109 the descent changes pace. Steps of 196621 and 131085 take the value
            // from 3342591 to 131084 at index 127.
            LUT[109] = 3145970;
            
            LUT[110] = 2949349;
            
            LUT[111] = 2818264;
            
            LUT[112] = 2621644;
            
            LUT[113] = 2490559;
            
            LUT[114] = 2293938;
            
            LUT[115] = 2162853;
            
            LUT[116] = 1966233;
            
            LUT[117] = 1835148;
            
            LUT[118] = 1638527;
            
            LUT[119] = 1441906;
            
            LUT[120] =1310822;
            
            LUT[121] = 1114201;
            
            LUT[122] = 983116;
            
            LUT[123] = 786495;
            
            LUT[124] = 655411;
            
            LUT[125] = 458790;
            
            LUT[126] = 327705;
            
            LUT[127] = 131084;
            
            // Index 128 holds the only zero in this table and is the turning point between the
            // falling and rising halves.
            LUT[128] = 0;
            
            // The rising half starts with equal steps of 328448 (0, 328448, 656896, ...). A few
            // steps are larger, such as 328704 into index 145 and 162.
            LUT[129] = 328448;
            
            LUT[130] = 656896;
            
            LUT[131] = 985344;
            
            LUT[132] = 1313792;
            
            LUT[133] = 1642240;
            
            LUT[134] = 1970688;
            
            LUT[135] = 2299136;
            
            LUT[136] = 2627584;
            
            LUT[137] = 2956032;
            
            LUT[138] = 3284480;
            
            // This is one of the wider steps of 393984, which recur every ten indices or so (into
            // 139, 149, 158 and 168). They keep the rise from being a strict arithmetic sequence.
            LUT[139] = 3678464;
            
            LUT[140] = 4006912;
            
            LUT[141] = 4335360;
            
            LUT[142] = 4663808;
            
            LUT[143] = 4992256;
            
            LUT[144] = 5320704;
            
            LUT[145] = 5649408;
            
            LUT[146] = 5977856;
            
            LUT[147] = 6306304;
            
            LUT[148] = 6634752;
            
            LUT[149] = 7028736;
            
            LUT[150] =7357184;
            
            LUT[151] =7685632;
            
            LUT[152] = 8014080;
            LUT[153] = 8342528;
            
            LUT[154] = 8670976;
            
            LUT[155] = 8999424;
            
            LUT[156] = 9327872;
            
            LUT[157] = 9656320;
            
            LUT[158] = 10050304;
            
            LUT[159] = 10378752;
            
            LUT[160] = 10707200;
            
            LUT[161] = 11035648;
            
            LUT[162] = 11364352;
            
            LUT[163] = 11692800;
            
            LUT[164] = 12021248;
            
            LUT[165] = 12349696;
            
            LUT[166] = 12678144;
            
            LUT[167] = 13006592;
            
            LUT[168] = 13400576;
            
            LUT[169] = 13729024;
            
            LUT[170] = 14057472;
            
            LUT[171] = 14385920;
            
            LUT[172] = 14714368;
            
            LUT[173] = 15042816;
            
            LUT[174] = 15371264;
            
            LUT[175] = 15699712;
            
            LUT[176] = 16028160;
            
            LUT[177] = 16356608;
            
            // From index 178 the climb slows to steps of 258, 259 or 515 (16750848, 16751106,
            // 16751365, ...) and ends at 16777164, the largest ICA entry.
            LUT[178] = 16750848;
            
            LUT[179] = 16751106;
            
            LUT[180] = 16751365;
            
            LUT[181] = 16751623;
            
            LUT[182] = 16752138;
            
            LUT[183] = 16752397;
            
            LUT[184] = 16752655;
            
            LUT[185] = 16753170;
            
            LUT[186] = 16753429;
            
            LUT[187] = 16753687;
            
            LUT[188] = 16754202;
            
            LUT[189] = 16754461;
            
            LUT[190] = 16754719;
            
            LUT[191] = 16755234;
            
            LUT[192] = 16755493;
            
            LUT[193] = 16755751;
            
            LUT[194] = 16756266;
            
            LUT[195] = 16756525;
            
            LUT[196] = 16756783;
            
            LUT[197] = 16757298;
            
            LUT[198] = 16757556;
            
            LUT[199] = 16757815;
            
            LUT[200] = 16758330;
            
            LUT[201] = 16758588;
            
            LUT[202] = 16758847;
            
            LUT[203] = 16759362;
            
            LUT[204] = 16759620;
            
            LUT[205] = 16759879;
            
            LUT[206] = 16760394;
            
            LUT[207] = 16760652;
            
            LUT[208] = 16760911;
            
            LUT[209] = 16761426;
            
            LUT[210] = 16761684;
            
            LUT[211] = 16761943;
            
            LUT[212] = 16762458;
            
            LUT[213] = 16762716;
            
            LUT[214] = 16762975;
            
            LUT[215] = 16763490;
            
            LUT[216] = 16763748;
            
            LUT[217] = 16764007;
            
            LUT[218] = 16764265;
            
            LUT[219] = 16764780;
            
            LUT[220] = 16765039;
            
            LUT[221] = 16765297;
            
            LUT[222] = 16765812;
            
            LUT[223] = 16766071;
            
            LUT[224] = 16766329;
            
            LUT[225] = 16766844;
            
            LUT[226] = 16767103;
            
            LUT[227] = 16767361;
            
            LUT[228] = 16767876;
            
            LUT[229] = 16768135;
            
            LUT[230] = 16768393;
            
            LUT[231] = 16768908;
            
            LUT[232] = 16769167;
            
            LUT[233] = 16769425;
            
            LUT[234] = 16769940;
            
            LUT[235] = 16770199;
            
            LUT[236] = 16770457;
            
            LUT[237] = 16770972;
            
            LUT[238] = 16771230;
            
            LUT[239] = 16771489;
            
            LUT[240] = 16772004;
            
            LUT[241] = 16772262;
            
            LUT[242] = 16772521;
            
            LUT[243] = 16773036;
            
            LUT[244] = 16773294;
            
            LUT[245] = 16773553;
            
            LUT[246] = 16774068;
            
            LUT[247] = 16774326;
            
            LUT[248] = 16774585;
            
            LUT[249] = 16775100;
            
            LUT[250] = 16775358;
            
            LUT[251] = 16775617;
            
            LUT[252] = 16776132;
            
            LUT[253] = 16776390;
            
            LUT[254] = 16776649;
            
            LUT[255] = 16777164;
            
            // The array is returned with every index assigned once by the literals above.
            return LUT;
        }

        /// <summary>
        /// Gets the Jet LUT.
        /// </summary>
        /// <returns>The Jet LUT.</returns>
        private static int[] JetLUT()
        {
            // the output LUT of integer type
            int[] LUT = new int[256];
            // Jet is built from runs of constant increments, so each run is an arithmetic
            // sequence. Entries 0 to 31 go from 131 to 255 in steps of 4.
            LUT[0] = 131;
            LUT[1] = 135;
            LUT[2] = 139;
            LUT[3] = 143;
            LUT[4] = 147;
            LUT[5] = 151;
            LUT[6] = 155;
            LUT[7] = 159;
            LUT[8] = 163;
            LUT[9] = 167;
            LUT[10] = 171;
            LUT[11] = 175;
            LUT[12] = 179;
            LUT[13] = 183;
            LUT[14] = 187;
            LUT[15] = 191;
            LUT[16] = 195;
            LUT[17] = 199;
            LUT[18] = 203;
            LUT[19] = 207;
            LUT[20] = 211;
            LUT[21] = 215;
            LUT[22] = 219;
            LUT[23] = 223;
            LUT[24] = 227;
            LUT[25] = 231;
            LUT[26] = 235;
            LUT[27] = 239;
            LUT[28] = 243;
            LUT[29] = 247;
            LUT[30] = 251;
            LUT[31] = 255;
            // Entries 32 to 95 add 1024 per index, from 1279 to 65535. The one exception is the
            // step from index 63 to 64, which is 768.
            LUT[32] = 1279;
            LUT[33] =2303;
            LUT[34] =3327;
            LUT[35] =4351;
            LUT[36] =5375;
            LUT[37] =6399;
            LUT[38] =7423;
            LUT[39] =8447;
            LUT[40] =9471;
            LUT[41] =10495;
            LUT[42] =11519;
            LUT[43] =12543;
            LUT[44] =13567;
            LUT[45] =14591;
            LUT[46] =15615;
            LUT[47] =16639;
            LUT[48] =17663;
            LUT[49] =18687;
            LUT[50] =19711;
            LUT[51] =20735;
            LUT[52] =21759;
            LUT[53] =22783;
            LUT[54] =23807;
            LUT[55] =24831;
            LUT[56] =25855;
            LUT[57] =26879;
            LUT[58] =27903;
            LUT[59] =28927;
            LUT[60] =29951;
            LUT[61] =30975;
            LUT[62] =31999;
            LUT[63] =33023;
            LUT[64] =33791;
            LUT[65] =34815;
            LUT[66] =35839;
            LUT[67] =36863;
            LUT[68] =37887;
            LUT[69] =38911;
            LUT[70] =39935;
            LUT[71] =40959;
            LUT[72] =41983;
            LUT[73] =43007;
            LUT[74] =44031;
            LUT[75] =45055;
            LUT[76] =46079;
            LUT[77] =47103;
            LUT[78] =48127;
            LUT[79] =49151;
            LUT[80] =50175;
            LUT[81] =51199;
            LUT[82] =52223;
            LUT[83] =53247;
            LUT[84] =54271;
            LUT[85] =55295;
            LUT[86] =56319;
            LUT[87] =57343;
            LUT[88] =58367;
            LUT[89] =59391;
            LUT[90] =60415;
            LUT[91] =61439;
            LUT[92] =62463;
            LUT[93] =63487;
            LUT[94] =64511;
            LUT[95] =65535;
            // Entries 96 to 126 add 262140 per index, reaching 8191875. The step into index 127 is
            // 262141, and the step into 128 is 196604.
            LUT[96] =327675;
            LUT[97] =589815;
            LUT[98] =851955;
            LUT[99] =1114095;
            LUT[100] =1376235;
            LUT[101] =1638375;
            LUT[102] =1900515;
            LUT[103] =2162655;
            LUT[104] =2424795;
            LUT[105] =2686935;
            LUT[106] =2949075;
            LUT[107] =3211215;
            LUT[108] =3473355;
            LUT[109] =3735495;
            LUT[110] =3997635;
            LUT[111] =4259775;
            LUT[112] =4521915;
            LUT[113] =4784055;
            LUT[114] =5046195;
            LUT[115] =5308335;
            LUT[116] =5570475;
            LUT[117] =5832615;
            LUT[118] =6094755;
            LUT[119] =6356895;
            LUT[120] =6619035;
            LUT[121] =6881175;
            LUT[122] =7143315;
            LUT[123] =7405455;
            LUT[124] =7667595;
            LUT[125] =7929735;
            LUT[126] =8191875;
            LUT[127] =8454016;
            // From index 128 to 159 the step is again 262140, reaching 16776960 at index 159, the
            // largest Jet entry.
            LUT[128] = 8650620;
            LUT[129] = 8912760;
            LUT[130] = 9174900;
            LUT[131] = 9437040;
            LUT[132] = 9699180;
            LUT[133] = 9961320;
            LUT[134] = 10223460;
            LUT[135] = 10485600;
            LUT[136] = 10747740;
            LUT[137] = 11009880;
            LUT[138] = 11272020;
            LUT[139] = 11534160;
            LUT[140] = 11796300;
            LUT[141] = 12058440;
            LUT[142] = 12320580;
            LUT[143] = 12582720;
            LUT[144] = 12844860;
            LUT[145] = 13107000;
            LUT[146] = 13369140;
            LUT[147] = 13631280;
            LUT[148] = 13893420;
            LUT[149] = 14155560;
            LUT[150] = 14417700;
            LUT[151] = 14679840;
            LUT[152] = 14941980;
            LUT[153] = 15204120;
            LUT[154] = 15466260;
            LUT[155] = 15728400;
            LUT[156] = 15990540;
            LUT[157] = 16252680;
            LUT[158] = 16514820;
            LUT[159] = 16776960;
            // The second half runs downward. Entries 160 to 223 subtract 1024 per index, except
            // for 768 between 190 and 191, ending at 16711680, the same value as Spectrum's first
            // entry.
            LUT[160] = 16775936;
            LUT[161] = 16774912;
            LUT[162] = 16773888;
            LUT[163] = 16772864;
            LUT[164] = 16771840;
            LUT[165] = 16770816;
            LUT[166] = 16769792;
            LUT[167] = 16768768;
            LUT[168] = 16767744;
            LUT[169] = 16766720;
            LUT[170] = 16765696;
            LUT[171] = 16764672;
            LUT[172] = 16763648;
            LUT[173] = 16762624;
            LUT[174] = 16761600;
            LUT[175] = 16760576;
            LUT[176] = 16759552;
            LUT[177] = 16758528;
            LUT[178] = 16757504;
            LUT[179] = 16756480;
            LUT[180] = 16755456;
            LUT[181] = 16754432;
            LUT[182] = 16753408;
            LUT[183] = 16752384;
            LUT[184] = 16751360;
            LUT[185] = 16750336;
            LUT[186] = 16749312;
            LUT[187] = 16748288;
            LUT[188] = 16747264;
            LUT[189] = 16746240;
            LUT[190] = 16745216;
            LUT[191] = 16744448;
            LUT[192] = 16743424;
            LUT[193] = 16742400;
            LUT[194] = 16741376;
            LUT[195] = 16740352;
            LUT[196] = 16739328;
            LUT[197] = 16738304;
            LUT[198] = 16737280;
            LUT[199] = 16736256;
            LUT[200] = 16735232;
            LUT[201] = 16734208;
            LUT[202] = 16733184;
            LUT[203] = 16732160;
            LUT[204] = 16731136;
            LUT[205] = 16730112;
            LUT[206] = 16729088;
            LUT[207] = 16728064;
            LUT[208] = 16727040;
            LUT[209] = 16726016;
            LUT[210] = 16724992;
            LUT[211] = 16723968;
            LUT[212] = 16722944;
            LUT[213] = 16721920;
            LUT[214] = 16720896;
            LUT[215] = 16719872;
            LUT[216] = 16718848;
            LUT[217] = 16717824;
            LUT[218] = 16716800;
            LUT[219] = 16715776;
            LUT[220] = 16714752;
            LUT[221] = 16713728;
            LUT[222] = 16712704;
            LUT[223] = 16711680;
            // Entries 224 to 254 subtract 262144 per index, down to 8585216. The last step into
            // index 255 is 196608, leaving 8388608.
            LUT[224] = 16449536;
            LUT[225] = 16187392;
            LUT[226] = 15925248;
            LUT[227] = 15663104;
            LUT[228] = 15400960;
            LUT[229] = 15138816;
            LUT[230] = 14876672;
            LUT[231] = 14614528;
            LUT[232] = 14352384;
            LUT[233] = 14090240;
            LUT[234] = 13828096;
            LUT[235] = 13565952;
            LUT[236] = 13303808;
            LUT[237] = 13041664;
            LUT[238] = 12779520;
            LUT[239] = 12517376;
            LUT[240] = 12255232;
            LUT[241] = 11993088;
            LUT[242] = 11730944;
            LUT[243] = 11468800;
            LUT[244] = 11206656;
            LUT[245] = 10944512;
            LUT[246] = 10682368;
            LUT[247] = 10420224;
            LUT[248] = 10158080;
            LUT[249] = 9895936;
            LUT[250] = 9633792;
            LUT[251] = 9371648;
            LUT[252] = 9109504;
            LUT[253] = 8847360;
            LUT[254] = 8585216;
            LUT[255] = 8388608;
            // The array is returned with all 256 indices assigned.
            return LUT;
        }

        #endregion
    }
}

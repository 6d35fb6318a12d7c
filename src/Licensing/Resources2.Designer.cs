namespace Licensing {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources2 {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal Resources2() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new System.Resources.ResourceManager("A.m", typeof(Resources2).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string TextResource1() {
            return ResourceManager.GetString(UiStrings.gX(), resourceCulture);
        }

        internal static string TextResource2() {
            return ResourceManager.GetString(UiStrings.gx(), resourceCulture);
        }

        internal static string TextResource3() {
            return ResourceManager.GetString(UiStrings.gY(), resourceCulture);
        }

        internal static string TextResource4() {
            return ResourceManager.GetString(UiStrings.gy(), resourceCulture);
        }

        internal static string TextResource5() {
            return ResourceManager.GetString(UiStrings.gZ(), resourceCulture);
        }

        internal static string TextResource6() {
            return ResourceManager.GetString(UiStrings.gz(), resourceCulture);
        }

        internal static string TextResource7() {
            return ResourceManager.GetString(UiStrings.HA(), resourceCulture);
        }

        internal static string TextResource8() {
            return ResourceManager.GetString(UiStrings.Ha(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource1() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HB(), resourceCulture)));
        }

        internal static string TextResource9() {
            return ResourceManager.GetString(UiStrings.Hb(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource2() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HC(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource3() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Hc(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource4() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HD(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource5() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Hd(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource6() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HE(), resourceCulture)));
        }

        internal static string TextResource10() {
            return ResourceManager.GetString(UiStrings.He(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource7() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HF(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource8() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Hf(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource9() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HG(), resourceCulture)));
        }

        internal static string TextResource11() {
            return ResourceManager.GetString(UiStrings.Hg(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource10() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HH(), resourceCulture)));
        }

        internal static string TextResource12() {
            return ResourceManager.GetString(UiStrings.ci(), resourceCulture);
        }

        internal static string TextResource13() {
            return ResourceManager.GetString(UiStrings.Hh(), resourceCulture);
        }

        internal static string TextResource14() {
            return ResourceManager.GetString(UiStrings.HI(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource11() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Hi(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource12() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HJ(), resourceCulture)));
        }

        internal static string TextResource15() {
            return ResourceManager.GetString(UiStrings.Hj(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource13() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HK(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource14() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Hk(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource15() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HL(), resourceCulture)));
        }

        internal static string TextResource16() {
            return ResourceManager.GetString(UiStrings.Hl(), resourceCulture);
        }

        internal static string TextResource17() {
            return ResourceManager.GetString(UiStrings.HM(), resourceCulture);
        }

        internal static string TextResource18() {
            return ResourceManager.GetString(UiStrings.Hm(), resourceCulture);
        }

        internal static string TextResource19() {
            return ResourceManager.GetString(UiStrings.HN(), resourceCulture);
        }

        internal static string TextResource20() {
            return ResourceManager.GetString(UiStrings.Hn(), resourceCulture);
        }

        internal static string TextResource21() {
            return ResourceManager.GetString(UiStrings.HO(), resourceCulture);
        }

        internal static string TextResource22() {
            return ResourceManager.GetString(UiStrings.Ho(), resourceCulture);
        }

        internal static string TextResource23() {
            return ResourceManager.GetString(UiStrings.HP(), resourceCulture);
        }

        internal static string TextResource24() {
            return ResourceManager.GetString(UiStrings.Hp(), resourceCulture);
        }

        internal static string TextResource25() {
            return ResourceManager.GetString(UiStrings.HQ(), resourceCulture);
        }

        internal static string TextResource26() {
            return ResourceManager.GetString(UiStrings.Hq(), resourceCulture);
        }

        internal static string TextResource27() {
            return ResourceManager.GetString(UiStrings.HR(), resourceCulture);
        }

        internal static string TextResource28() {
            return ResourceManager.GetString(UiStrings.Hr(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource16() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HS(), resourceCulture)));
        }

        internal static string TextResource29() {
            return ResourceManager.GetString(UiStrings.Df(), resourceCulture);
        }

        internal static string TextResource30() {
            return ResourceManager.GetString(UiStrings.Hs(), resourceCulture);
        }

        internal static string TextResource31() {
            return ResourceManager.GetString(UiStrings.HT(), resourceCulture);
        }

        internal static string TextResource32() {
            return ResourceManager.GetString(UiStrings.Ht(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource17() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HU(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource18() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Hu(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource19() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HV(), resourceCulture)));
        }

        internal static string TextResource33() {
            return ResourceManager.GetString(UiStrings.Hv(), resourceCulture);
        }

        internal static string TextResource34() {
            return ResourceManager.GetString(UiStrings.HW(), resourceCulture);
        }

        internal static string TextResource35() {
            return ResourceManager.GetString(UiStrings.Hw(), resourceCulture);
        }

        internal static string TextResource36() {
            return ResourceManager.GetString(UiStrings.HX(), resourceCulture);
        }

        internal static string TextResource37() {
            return ResourceManager.GetString(UiStrings.Hx(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource20() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.HY(), resourceCulture)));
        }

        internal static string TextResource38() {
            return ResourceManager.GetString(UiStrings.Hy(), resourceCulture);
        }

        internal static string TextResource39() {
            return ResourceManager.GetString(UiStrings.HZ(), resourceCulture);
        }

        internal static string TextResource40() {
            return ResourceManager.GetString(UiStrings.Hz(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource21() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hA(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource22() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.ha(), resourceCulture)));
        }

        internal static string TextResource41() {
            return ResourceManager.GetString(UiStrings.hB(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource23() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hb(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource24() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hC(), resourceCulture)));
        }

        internal static string TextResource42() {
            return ResourceManager.GetString(UiStrings.hc(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource25() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hD(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource26() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hd(), resourceCulture)));
        }

        internal static string TextResource43() {
            return ResourceManager.GetString(UiStrings.hE(), resourceCulture);
        }

        internal static string TextResource44() {
            return ResourceManager.GetString(UiStrings.he(), resourceCulture);
        }

        internal static string TextResource45() {
            return ResourceManager.GetString(UiStrings.y(), resourceCulture);
        }

        internal static string TextResource46() {
            return ResourceManager.GetString(UiStrings.Ca(), resourceCulture);
        }

        internal static string TextResource47() {
            return ResourceManager.GetString(UiStrings.hF(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource27() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hf(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource28() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hG(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource29() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hg(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource30() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hH(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource31() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hh(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource32() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hI(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource33() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hi(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource34() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hJ(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource35() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hj(), resourceCulture)));
        }

        internal static string TextResource48() {
            return ResourceManager.GetString(UiStrings.hK(), resourceCulture);
        }

        internal static string TextResource49() {
            return ResourceManager.GetString(UiStrings.hk(), resourceCulture);
        }

        internal static string TextResource50() {
            return ResourceManager.GetString(UiStrings.hL(), resourceCulture);
        }

        internal static string TextResource51() {
            return ResourceManager.GetString(UiStrings.hl(), resourceCulture);
        }

        internal static string TextResource52() {
            return ResourceManager.GetString(UiStrings.hM(), resourceCulture);
        }


        internal static string TextResource53() {
            return ResourceManager.GetString(UiStrings.hm(), resourceCulture);
        }

        internal static string TextResource54() {
            return ResourceManager.GetString(UiStrings.hN(), resourceCulture);
        }

        internal static string TextResource55() {
            return ResourceManager.GetString(UiStrings.hn(), resourceCulture);
        }

        internal static string TextResource56() {
            return ResourceManager.GetString(UiStrings.hO(), resourceCulture);
        }

        internal static string TextResource57() {
            return ResourceManager.GetString(UiStrings.ho(), resourceCulture);
        }

        internal static string TextResource58() {
            return ResourceManager.GetString(UiStrings.hP(), resourceCulture);
        }

        internal static string TextResource59() {
            return ResourceManager.GetString(UiStrings.hp(), resourceCulture);
        }

        internal static string TextResource60() {
            return ResourceManager.GetString(UiStrings.hQ(), resourceCulture);
        }

        internal static string TextResource61() {
            return ResourceManager.GetString(UiStrings.hq(), resourceCulture);
        }

        internal static string TextResource62() {
            return ResourceManager.GetString(UiStrings.hR(), resourceCulture);
        }

        internal static string TextResource63() {
            return ResourceManager.GetString(UiStrings.hr(), resourceCulture);
        }

        internal static string TextResource64() {
            return ResourceManager.GetString(UiStrings.hS(), resourceCulture);
        }

        internal static string TextResource65() {
            return ResourceManager.GetString(UiStrings.hs(), resourceCulture);
        }

        internal static string TextResource66() {
            return ResourceManager.GetString(UiStrings.hT(), resourceCulture);
        }

        internal static string TextResource67() {
            return ResourceManager.GetString(UiStrings.ht(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource36() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.CE(), resourceCulture)));
        }

        internal static string TextResource68() {
            return ResourceManager.GetString(UiStrings.hU(), resourceCulture);
        }

        internal static string TextResource69() {
            return ResourceManager.GetString(UiStrings.hu(), resourceCulture);
        }

        internal static string TextResource70() {
            return ResourceManager.GetString(UiStrings.hV(), resourceCulture);
        }

        internal static string TextResource71() {
            return ResourceManager.GetString(UiStrings.hv(), resourceCulture);
        }

        internal static string TextResource72() {
            return ResourceManager.GetString(UiStrings.Di(), resourceCulture);
        }

        internal static string TextResource73() {
            return ResourceManager.GetString(UiStrings.hW(), resourceCulture);
        }

        internal static string TextResource74() {
            return ResourceManager.GetString(UiStrings.hw(), resourceCulture);
        }

        internal static string TextResource75() {
            return ResourceManager.GetString(UiStrings.hX(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource37() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.hx(), resourceCulture)));
        }

        internal static string TextResource76() {
            return ResourceManager.GetString(UiStrings.hY(), resourceCulture);
        }

        internal static string TextResource77() {
            return ResourceManager.GetString(UiStrings.hy(), resourceCulture);
        }

        internal static string TextResource78() {
            return ResourceManager.GetString(UiStrings.hZ(), resourceCulture);
        }

        internal static string TextResource79() {
            return ResourceManager.GetString(UiStrings.hz(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource38() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IA(), resourceCulture)));
        }

        internal static string TextResource80() {
            return ResourceManager.GetString(UiStrings.Ia(), resourceCulture);
        }

        internal static string TextResource81() {
            return ResourceManager.GetString(UiStrings.IB(), resourceCulture);
        }

        internal static string TextResource82() {
            return ResourceManager.GetString(UiStrings.Ib(), resourceCulture);
        }

        internal static string TextResource83() {
            return ResourceManager.GetString(UiStrings.IC(), resourceCulture);
        }

        internal static string TextResource84() {
            return ResourceManager.GetString(UiStrings.Ic(), resourceCulture);
        }

        internal static string TextResource85() {
            return ResourceManager.GetString(UiStrings.ID(), resourceCulture);
        }

        internal static string TextResource86() {
            return ResourceManager.GetString(UiStrings.Id(), resourceCulture);
        }

        internal static string TextResource87() {
            return ResourceManager.GetString(UiStrings.IE(), resourceCulture);
        }

        internal static string TextResource88() {
            return ResourceManager.GetString(UiStrings.Ie(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource39() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IF(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource40() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.If(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource41() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IG(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource42() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Ig(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource43() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IH(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource44() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Ih(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource45() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.II(), resourceCulture)));
        }

        internal static string TextResource89() {
            return ResourceManager.GetString(UiStrings.Ii(), resourceCulture);
        }

        internal static string TextResource90() {
            return ResourceManager.GetString(UiStrings.dL(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource46() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IJ(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource47() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Ij(), resourceCulture)));
        }

        internal static string TextResource91() {
            return ResourceManager.GetString(UiStrings.IK(), resourceCulture);
        }

        internal static string TextResource92() {
            return ResourceManager.GetString(UiStrings.Ik(), resourceCulture);
        }

        internal static string TextResource93() {
            return ResourceManager.GetString(UiStrings.IL(), resourceCulture);
        }

        internal static string TextResource94() {
            return ResourceManager.GetString(UiStrings.Il(), resourceCulture);
        }

        internal static string TextResource95() {
            return ResourceManager.GetString(UiStrings.IM(), resourceCulture);
        }

        internal static string TextResource96() {
            return ResourceManager.GetString(UiStrings.Im(), resourceCulture);
        }

        internal static string TextResource97() {
            return ResourceManager.GetString(UiStrings.IN(), resourceCulture);
        }

        internal static string TextResource98() {
            return ResourceManager.GetString(UiStrings.In(), resourceCulture);
        }

        internal static string TextResource99() {
            return ResourceManager.GetString(UiStrings.IO(), resourceCulture);
        }

        internal static string TextResource100() {
            return ResourceManager.GetString(UiStrings.Io(), resourceCulture);
        }

        internal static string TextResource101() {
            return ResourceManager.GetString(UiStrings.IP(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource48() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Ip(), resourceCulture)));
        }

        internal static string TextResource102() {
            return ResourceManager.GetString(UiStrings.IQ(), resourceCulture);
        }

        internal static string TextResource103() {
            return ResourceManager.GetString(UiStrings.Iq(), resourceCulture);
        }

        internal static string TextResource104() {
            return ResourceManager.GetString(UiStrings.fS(), resourceCulture);
        }

        internal static string TextResource105() {
            return ResourceManager.GetString(UiStrings.IR(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource49() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Ir(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource50() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IS(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource51() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Is(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource52() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IT(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource53() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.It(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource54() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IU(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource55() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Iu(), resourceCulture)));
        }

        internal static string TextResource106() {
            return ResourceManager.GetString(UiStrings.IV(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource56() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Iv(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource57() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IW(), resourceCulture)));
        }

        internal static string TextResource107() {
            return ResourceManager.GetString(UiStrings.Iw(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource58() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.IX(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource59() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Ix(), resourceCulture)));
        }

        internal static string TextResource108() {
            return ResourceManager.GetString(UiStrings.IY(), resourceCulture);
        }

        internal static string TextResource109() {
            return ResourceManager.GetString(UiStrings.Iy(), resourceCulture);
        }

        internal static string TextResource110() {
            return ResourceManager.GetString(UiStrings.IZ(), resourceCulture);
        }

        internal static string TextResource111() {
            return ResourceManager.GetString(UiStrings.Iz(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource60() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iA(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource61() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.ia(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource62() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iB(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource63() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.ib(), resourceCulture)));
        }

        internal static string TextResource112() {
            return ResourceManager.GetString(UiStrings.iC(), resourceCulture);
        }

        internal static string TextResource113() {
            return ResourceManager.GetString(UiStrings.ic(), resourceCulture);
        }

        internal static string TextResource114() {
            return ResourceManager.GetString(UiStrings.iD(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource64() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.id(), resourceCulture)));
        }

        internal static string TextResource115() {
            return ResourceManager.GetString(UiStrings.iE(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource65() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.ie(), resourceCulture)));
        }

        internal static string TextResource116() {
            return ResourceManager.GetString(UiStrings.iF(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource66() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.@if(), resourceCulture)));
        }

        internal static string TextResource117() {
            return ResourceManager.GetString(UiStrings.bS(), resourceCulture);
        }

        internal static string TextResource118() {
            return ResourceManager.GetString(UiStrings.iG(), resourceCulture);
        }

        internal static string TextResource119() {
            return ResourceManager.GetString(UiStrings.ig(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource67() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iH(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource68() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.ih(), resourceCulture)));
        }

        internal static string TextResource120() {
            return ResourceManager.GetString(UiStrings.iI(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource69() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.ii(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource70() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iJ(), resourceCulture)));
        }

        internal static string TextResource121() {
            return ResourceManager.GetString(UiStrings.ij(), resourceCulture);
        }

        internal static string TextResource122() {
            return ResourceManager.GetString(UiStrings.iK(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource71() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.ik(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource72() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iL(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource73() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.il(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource74() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iM(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource75() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.im(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource76() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iN(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource77() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.@in(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource78() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iO(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource79() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.io(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource80() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iP(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource81() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.ip(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource82() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iQ(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource83() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iq(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource84() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.iR(), resourceCulture)));
        }

        internal static string TextResource123() {
            return ResourceManager.GetString(UiStrings.ir(), resourceCulture);
        }

        internal static string TextResource124() {
            return ResourceManager.GetString(UiStrings.iS(), resourceCulture);
        }

        internal static string TextResource125() {
            return ResourceManager.GetString(UiStrings.@is(), resourceCulture);
        }

        internal static string TextResource126() {
            return ResourceManager.GetString(UiStrings.iT(), resourceCulture);
        }

        internal static string TextResource127() {
            return ResourceManager.GetString(UiStrings.it(), resourceCulture);
        }

        internal static string TextResource128() {
            return ResourceManager.GetString(UiStrings.iU(), resourceCulture);
        }

        internal static string TextResource129() {
            return ResourceManager.GetString(UiStrings.iu(), resourceCulture);
        }

        internal static string TextResource130() {
            return ResourceManager.GetString(UiStrings.iV(), resourceCulture);
        }

        internal static string TextResource131() {
            return ResourceManager.GetString(UiStrings.iv(), resourceCulture);
        }

        internal static string TextResource132() {
            return ResourceManager.GetString(UiStrings.iW(), resourceCulture);
        }

        internal static string TextResource133() {
            return ResourceManager.GetString(UiStrings.iw(), resourceCulture);
        }

        internal static string TextResource134() {
            return ResourceManager.GetString(UiStrings.iX(), resourceCulture);
        }

        internal static string TextResource135() {
            return ResourceManager.GetString(UiStrings.ix(), resourceCulture);
        }

        internal static string TextResource136() {
            return ResourceManager.GetString(UiStrings.iY(), resourceCulture);
        }

        internal static string TextResource137() {
            return ResourceManager.GetString(UiStrings.iy(), resourceCulture);
        }

        internal static string TextResource138() {
            return ResourceManager.GetString(UiStrings.iZ(), resourceCulture);
        }

        internal static string TextResource139() {
            return ResourceManager.GetString(UiStrings.iz(), resourceCulture);
        }

        internal static string TextResource140() {
            return ResourceManager.GetString(UiStrings.JA(), resourceCulture);
        }

        internal static string TextResource141() {
            return ResourceManager.GetString(UiStrings.Ja(), resourceCulture);
        }

        internal static string TextResource142() {
            return ResourceManager.GetString(UiStrings.JB(), resourceCulture);
        }

        internal static string TextResource143() {
            return ResourceManager.GetString(UiStrings.Jb(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource85() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.JC(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource86() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Jc(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource87() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.JD(), resourceCulture)));
        }

        internal static string TextResource144() {
            return ResourceManager.GetString(UiStrings.Jd(), resourceCulture);
        }

        internal static string TextResource145() {
            return ResourceManager.GetString(UiStrings.JE(), resourceCulture);
        }

        internal static string TextResource146() {
            return ResourceManager.GetString(UiStrings.Je(), resourceCulture);
        }

        internal static string TextResource147() {
            return ResourceManager.GetString(UiStrings.JF(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource88() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Jf(), resourceCulture)));
        }

        internal static string TextResource148() {
            return ResourceManager.GetString(UiStrings.JG(), resourceCulture);
        }

        internal static string TextResource149() {
            return ResourceManager.GetString(UiStrings.Jg(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource89() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.JH(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource90() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Jh(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource91() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.JI(), resourceCulture)));
        }

        internal static string TextResource150() {
            return ResourceManager.GetString(UiStrings.Ji(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource92() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Cc(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource93() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.JJ(), resourceCulture)));
        }

        internal static string TextResource151() {
            return ResourceManager.GetString(UiStrings.Jj(), resourceCulture);
        }

        internal static string TextResource152() {
            return ResourceManager.GetString(UiStrings.JK(), resourceCulture);
        }

        internal static string TextResource153() {
            return ResourceManager.GetString(UiStrings.Jk(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource94() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.JL(), resourceCulture)));
        }

        internal static string TextResource154() {
            return ResourceManager.GetString(UiStrings.Jl(), resourceCulture);
        }

        internal static string TextResource155() {
            return ResourceManager.GetString(UiStrings.JM(), resourceCulture);
        }

        internal static string TextResource156() {
            return ResourceManager.GetString(UiStrings.Jm(), resourceCulture);
        }

        internal static string TextResource157() {
            return ResourceManager.GetString(UiStrings.JN(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource95() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Jn(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource96() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.JO(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource97() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Jo(), resourceCulture)));
        }

        internal static string TextResource158() {
            return ResourceManager.GetString(UiStrings.JP(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource98() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.DE(), resourceCulture)));
        }

        internal static string TextResource159() {
            return ResourceManager.GetString(UiStrings.Jp(), resourceCulture);
        }

        internal static string TextResource160() {
            return ResourceManager.GetString(UiStrings.JQ(), resourceCulture);
        }

        internal static string TextResource161() {
            return ResourceManager.GetString(UiStrings.Jq(), resourceCulture);
        }

        internal static string TextResource162() {
            return ResourceManager.GetString(UiStrings.JR(), resourceCulture);
        }

        internal static string TextResource163() {
            return ResourceManager.GetString(UiStrings.Jr(), resourceCulture);
        }

        internal static string TextResource164() {
            return ResourceManager.GetString(UiStrings.JS(), resourceCulture);
        }

        internal static string TextResource165() {
            return ResourceManager.GetString(UiStrings.Js(), resourceCulture);
        }

        internal static string TextResource166() {
            return ResourceManager.GetString(UiStrings.JT(), resourceCulture);
        }

        internal static string TextResource167() {
            return ResourceManager.GetString(UiStrings.Jt(), resourceCulture);
        }

        internal static string TextResource168() {
            return ResourceManager.GetString(UiStrings.JU(), resourceCulture);
        }

        internal static string TextResource169() {
            return ResourceManager.GetString(UiStrings.Ju(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource99() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.JV(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource100() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Jv(), resourceCulture)));
        }

        internal static string TextResource170() {
            return ResourceManager.GetString(UiStrings.JW(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource101() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.Jw(), resourceCulture)));
        }

        internal static string TextResource171() {
            return ResourceManager.GetString(UiStrings.JX(), resourceCulture);
        }

        internal static string TextResource172() {
            return ResourceManager.GetString(UiStrings.Jx(), resourceCulture);
        }

        internal static string TextResource173() {
            return ResourceManager.GetString(UiStrings.JY(), resourceCulture);
        }

        internal static string TextResource174() {
            return ResourceManager.GetString(UiStrings.Jy(), resourceCulture);
        }

        internal static string TextResource175() {
            return ResourceManager.GetString(UiStrings.JZ(), resourceCulture);
        }

        internal static string TextResource176() {
            return ResourceManager.GetString(UiStrings.Jz(), resourceCulture);
        }

        internal static string TextResource177() {
            return ResourceManager.GetString(UiStrings.jA(), resourceCulture);
        }

        internal static string TextResource178() {
            return ResourceManager.GetString(UiStrings.ja(), resourceCulture);
        }

        internal static string TextResource179() {
            return ResourceManager.GetString(UiStrings.jB(), resourceCulture);
        }

        internal static string TextResource180() {
            return ResourceManager.GetString(UiStrings.jb(), resourceCulture);
        }

        internal static string TextResource181() {
            return ResourceManager.GetString(UiStrings.jC(), resourceCulture);
        }

        internal static string TextResource182() {
            return ResourceManager.GetString(UiStrings.jc(), resourceCulture);
        }

        internal static string TextResource183() {
            return ResourceManager.GetString(UiStrings.jD(), resourceCulture);
        }

        internal static string TextResource184() {
            return ResourceManager.GetString(UiStrings.jd(), resourceCulture);
        }

        internal static string TextResource185() {
            return ResourceManager.GetString(UiStrings.jE(), resourceCulture);
        }

        internal static string TextResource186() {
            return ResourceManager.GetString(UiStrings.je(), resourceCulture);
        }

        internal static string TextResource187() {
            return ResourceManager.GetString(UiStrings.jF(), resourceCulture);
        }

        internal static string TextResource188() {
            return ResourceManager.GetString(UiStrings.jf(), resourceCulture);
        }

        internal static string TextResource189() {
            return ResourceManager.GetString(UiStrings.jG(), resourceCulture);
        }

        internal static string TextResource190() {
            return ResourceManager.GetString(UiStrings.jg(), resourceCulture);
        }

        internal static string TextResource191() {
            return ResourceManager.GetString(UiStrings.jH(), resourceCulture);
        }

        internal static string TextResource192() {
            return ResourceManager.GetString(UiStrings.jh(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource102() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.jI(), resourceCulture)));
        }

        internal static string TextResource193() {
            return ResourceManager.GetString(UiStrings.ji(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource103() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.jJ(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource104() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.jj(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource105() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.jK(), resourceCulture)));
        }

        internal static System.Drawing.Bitmap ImageResource106() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.jk(), resourceCulture)));
        }

        internal static string TextResource194() {
            return ResourceManager.GetString(UiStrings.jL(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource107() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.jl(), resourceCulture)));
        }

        internal static string TextResource195() {
            return ResourceManager.GetString(UiStrings.jM(), resourceCulture);
        }

        internal static string TextResource196() {
            return ResourceManager.GetString(UiStrings.jm(), resourceCulture);
        }

        internal static string TextResource197() {
            return ResourceManager.GetString(UiStrings.cj(), resourceCulture);
        }

        internal static string TextResource198() {
            return ResourceManager.GetString(UiStrings.jN(), resourceCulture);
        }

        internal static System.Drawing.Bitmap ImageResource108() {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(UiStrings.jn(), resourceCulture)));
        }

        internal static string TextResource199() {
            return ResourceManager.GetString(UiStrings.jO(), resourceCulture);
        }

        internal static string TextResource200() {
            return ResourceManager.GetString(UiStrings.jo(), resourceCulture);
        }

        internal static string TextResource201() {
            return ResourceManager.GetString(UiStrings.jP(), resourceCulture);
        }

        internal static string TextResource202() {
            return ResourceManager.GetString(UiStrings.jp(), resourceCulture);
        }

        internal static string TextResource203() {
            return ResourceManager.GetString(UiStrings.jQ(), resourceCulture);
        }
    }
}

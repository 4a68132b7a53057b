/*
 * Holds, for each language the app can name, the text shown for it in that language's own script,
 * so users find their language without reading the one now shown; each constant's name ends in a
 * two-letter code.
 */
namespace CoreB7
{
    /// <summary>
    /// Each language's name in its own language, as the language list shows it.
    /// </summary>
    public static class CoreLanguage
    {
        /// <summary>
        /// Entries are kept in order of that code, not of the shown text, so a list built from them
        /// needs its own sort to look alphabetical to readers.
        /// </summary>
        public const string Lang_Name_af = "Afrikaans";
        /// <summary>
        /// As const fields, these texts are copied into every assembly that uses them when it is
        /// compiled, so a changed name takes effect only once those assemblies are rebuilt.
        /// </summary>
        public const string Lang_Name_am = "አማርኛ";
        /// <summary>
        /// Right-to-left texts such as this one are stored in logical order; the view that shows
        /// them handles the direction.
        /// </summary>
        public const string Lang_Name_ar = "العربية";
        public const string Lang_Name_az = "Azərbaycan";
        public const string Lang_Name_be = "Беларуская";
        public const string Lang_Name_bg = "Български";
        public const string Lang_Name_bn = "বাংলা";
        public const string Lang_Name_bs = "Bosanski";
        public const string Lang_Name_ca = "Català";
        public const string Lang_Name_cs = "Čeština";
        public const string Lang_Name_da = "Dansk";
        public const string Lang_Name_de = "Deutsch";
        public const string Lang_Name_el = "Ελληνικά";
        public const string Lang_Name_en = "English";
        public const string Lang_Name_es = "Español";
        public const string Lang_Name_et = "Eesti";
        public const string Lang_Name_eu = "Euskara";
        public const string Lang_Name_fi = "Suomi";
        public const string Lang_Name_fr = "Français";
        public const string Lang_Name_ga = "Gaeilge";
        public const string Lang_Name_gd = "Gàidhlig";
        public const string Lang_Name_gl = "Galego";
        public const string Lang_Name_gu = "ગુજરાતી";
        public const string Lang_Name_ha = "Hausa";
        public const string Lang_Name_he = "עברית";
        public const string Lang_Name_hi = "हिन्दी";
        public const string Lang_Name_hr = "Hrvatski";
        public const string Lang_Name_hu = "Magyar";
        public const string Lang_Name_hy = "Հայերեն";
        public const string Lang_Name_id = "Bahasa Indonesia";
        public const string Lang_Name_is = "Íslenska";
        public const string Lang_Name_it = "Italiano";
        public const string Lang_Name_ja = "日本語";
        public const string Lang_Name_ka = "ქართული";
        public const string Lang_Name_kk = "Қазақ";
        public const string Lang_Name_km = "ខ្មែរ";
        public const string Lang_Name_kn = "ಕನ್ನಡ";
        public const string Lang_Name_ko = "한국어";
        public const string Lang_Name_ky = "Кыргызча";
        public const string Lang_Name_lo = "ລາວ";
        public const string Lang_Name_lt = "Lietuvių";
        public const string Lang_Name_lv = "Latviešu";
        public const string Lang_Name_mk = "Македонски";
        public const string Lang_Name_ml = "മലയാളം";
        public const string Lang_Name_mn = "Монгол";
        public const string Lang_Name_mr = "मराठी";
        public const string Lang_Name_ms = "Bahasa Melayu";
        public const string Lang_Name_mt = "Malti";
        public const string Lang_Name_my = "မြန်မာ";
        public const string Lang_Name_ne = "नेपाली";
        public const string Lang_Name_nl = "Nederlands";
        /// <summary>
        /// The code here is plain no, with no separate entries for regional or written variants.
        /// </summary>
        public const string Lang_Name_no = "Norsk";
        public const string Lang_Name_pa = "ਪੰਜਾਬੀ";
        public const string Lang_Name_pl = "Polski";
        public const string Lang_Name_pt = "Português";
        public const string Lang_Name_ro = "Română";
        public const string Lang_Name_ru = "Русский";
        public const string Lang_Name_si = "සිංහල";
        public const string Lang_Name_sk = "Slovenčina";
        public const string Lang_Name_sl = "Slovenščina";
        public const string Lang_Name_sq = "Shqip";
        public const string Lang_Name_sr = "Српски";
        public const string Lang_Name_sv = "Svenska";
        public const string Lang_Name_sw = "Kiswahili";
        public const string Lang_Name_ta = "தமிழ்";
        public const string Lang_Name_te = "తెలుగు";
        public const string Lang_Name_th = "ไทย";
        public const string Lang_Name_tr = "Türkçe";
        public const string Lang_Name_uk = "Українська";
        public const string Lang_Name_ur = "اردو";
        public const string Lang_Name_vi = "Tiếng Việt";
        /// <summary>
        /// There is one entry for the zh code and no separate names for script variants.
        /// </summary>
        public const string Lang_Name_zh = "中文";
        /// <summary>
        /// A new language is added as one more constant in code order, with its name written as its
        /// speakers write it.
        /// </summary>
        public const string Lang_Name_zu = "isiZulu";
    }
}

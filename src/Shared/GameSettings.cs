/*
 * Stores named game settings as string values, each tagged with a group code and a detail code, in
 * a dictionary keyed by setting name. Options are added once through AddOpt, then read back as
 * objects or integers, or filtered by group. A lookup for an absent name falls back to a default
 * option that is built on the spot and never stored.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Shared
{
    public class GameSettings
    {
        // PVP 셋팅
        public class SettingOpt
        {
            public string name;                         // 변수 명
            public eGameSettingGroup group_code;        // 그룹 코드
            public short detail_code;                   // 그룹내 세부코드
            public string value;                        // 설정 값

            public SettingOpt()
            {

            }

            public SettingOpt(string n, eGameSettingGroup g, short d, string v)
            {
                this.name = n;
                this.group_code = g;
                this.detail_code = d;
                this.value = v;
            }

            public bool MatchGroup(eGameSettingGroup code)
            {
                return this.group_code == code;
            }
        }

        public Dictionary<string, SettingOpt> settings = new Dictionary<string, SettingOpt>();

        public GameSettings()
        {
        }

        /// <summary>
        /// Adds the option only when its name is new and returns the new count. A duplicate name
        /// leaves the stored option untouched and returns 0.
        /// </summary>
        public int AddOpt(SettingOpt opt)
        {
            if (!settings.ContainsKey(opt.name))
            {
                settings.Add(opt.name, opt);
                return settings.Count;
            }

            return 0;
        }

        /// <summary>
        /// Returns the stored instance itself, so changing its value changes the setting.
        /// </summary>
        public SettingOpt GetOpt(string name, string defaultValue = "0")
        {
            SettingOpt opt = null;
            if (settings.TryGetValue(name, out opt))
            {
                return opt;
            }

            // 존재하지 않은 설정의 경우 기본값 파라미터 인자의 string 값으로 새로운 객체를 생성하여 반환한다.
            // 단, 이 값은 딕셔너리에 포함되지는 않는다.
            return (new SettingOpt(name, eGameSettingGroup.UNDEFINED, 0, defaultValue));
        }

        public int GetOptValue_Int(string name, int defaultValue = 0)
        {
            SettingOpt opt = null;
            if (!settings.TryGetValue(name, out opt))
            {
                opt = new SettingOpt(name, eGameSettingGroup.UNDEFINED, 0, defaultValue.ToString());
            }

            int ret = 0;
            // Text that does not parse gives 0, not defaultValue. For example, a stored value of
            // "abc" yields 0.
            if (!Int32.TryParse(opt.value, out ret))
            {
                ret = 0;
            }

            return ret;
        }

        public List<SettingOpt> GetSettingsByGroup(eGameSettingGroup group_code)
        {
            List<SettingOpt> target = settings.Where(x => x.Value.MatchGroup(group_code)).Select(x => x.Value).ToList();
            return target;
        }

  
    }

}

/*
 * Provides two ability sources: a caddie item whose GetAbilities returns null instead of a list,
 * and a wrapper that turns an owned item count into four stat bonuses unlocked at counts of 4, 8,
 * 12 and 16.
 */
using System.Collections.Generic;
using AbilityHelper;

namespace Shared
{
	public class CaddieInstance : ItemInstance, IAbilitySource
	{
		public byte		level;

		#region IAbilitySource
		public List<AbilityValue>	GetAbilities( IAbilityConfig settings )
		{
			return null;
		}
		#endregion
	};

	public class ItemCountAbility : IAbilitySource
	{
		private int	m_item_count;

		public ItemCountAbility( int item_count )
		{
			m_item_count	= item_count;
		}

		#region IAbilitySource
		public List<AbilityValue>	GetAbilities( IAbilityConfig settings )
		{
			List<AbilityValue>	abilities	= new List<AbilityValue>();

			// Each stat gives 1 once the count reaches its threshold, plus 1 for every further 16
			// items. Division truncates toward zero, so stats below their threshold stay 0. For
			// example, 20 items give POWER 16/16+1=2, and MENTAL, IMPACT and CONTROL 1 each; 4
			// items give POWER 1 and the others 0. Below 4 the list is empty.
			if ( 4 <= m_item_count )
			{
				abilities.Add( new AbilityStat( eAbility.POWER,		(m_item_count-4)/16 + (m_item_count/4 > 0 ? 1 : 0) ) );
				abilities.Add( new AbilityStat( eAbility.MENTAL,	(m_item_count-8)/16 + (m_item_count/8 > 0 ? 1 : 0) ) );
				abilities.Add( new AbilityStat( eAbility.IMPACT,	(m_item_count-12)/16 + (m_item_count/12 > 0 ? 1 : 0) ) );
				abilities.Add( new AbilityStat( eAbility.CONTROL,	(m_item_count-16)/16 + (m_item_count/16 > 0 ? 1 : 0) ) );
			}

			return abilities;
		}
		#endregion
	};
}

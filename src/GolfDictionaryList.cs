/*
 * Fills a lazily loaded grid with a fixed glossary of 24 golf terms, each a pair of a numbered
 * Korean heading and its Korean definition. Start builds the list, sets the grid's display count
 * to its size and repositions the grid. SetListItem overrides the grid's row hook and copies the
 * pair at an index into that row's GolfDictionaryListItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GolfDictionaryList : LazyLoadingGrid
{
	public GameObject parent;

	private List<KeyValuePair<string, string>> contents;

	/// <summary>
	/// contents must be filled before displayMaxCount and Reposition, because rows are built from
	/// contents and SetListItem indexes into it.
	/// </summary>
	private void Start()
	{
		this.contents = new List<KeyValuePair<string, string>>();
		this.AddContents();
		this.displayMaxCount = this.contents.Count;
		this.Reposition(this.contents.Count, 0, false);
	}

	protected override void SetListItem(int idx, GameObject listObj)
	{
		// idx must lie within 0 to Count - 1; any other value throws ArgumentOutOfRangeException.
		KeyValuePair<string, string> keyValuePair = this.contents[idx];
		// Each row object must carry a GolfDictionaryListItem, because GetComponent returns null
		// when it is absent.
		GolfDictionaryListItem component = listObj.GetComponent<GolfDictionaryListItem>();
		component.Set(keyValuePair.Key, keyValuePair.Value);
	}

	public void OnBtn_Close()
	{
		// Hides the assigned parent object rather than this one.
		this.parent.SetActive(false);
	}

	private void AddContents()
	{
		// The headings carry their own numbers, so the list order must keep matching them when
		// entries are added or moved.
		this.contents.Add(new KeyValuePair<string, string>("1. 기준타수", "각 홀의 길이에 따라 정해진 \"파\"를 달성하는 타수 기준 (예/ 3번홀은 파3홀이라 3타에 홀인하면 \"파\"야)"));
		this.contents.Add(new KeyValuePair<string, string>("2. 파", "기준타수와 동일한 타수를 기록하는 것"));
		this.contents.Add(new KeyValuePair<string, string>("3. 홀컵", "골프공을 넣어야 하는 구멍으로 경기의 최종 목적지점"));
		this.contents.Add(new KeyValuePair<string, string>("4. 홀인", "골프공을 홀컵에 넣는 것"));
		this.contents.Add(new KeyValuePair<string, string>("5. 타수", "경기에서 공을 친 횟수로 기준타수와 비교하여 최종 점수를 책정함. 공이 \"오비\"에 떨어지면 벌점으로 타수가 1 추가됨"));
		this.contents.Add(new KeyValuePair<string, string>("6. 나이샷", "파워 게이지 막대를 나이샷존에 맞췄을 때 발동됨 정확하게 목표지점으로 날아가며 비거리 보너스가 있음"));
		this.contents.Add(new KeyValuePair<string, string>("7. 굿샷", "파워 게이지 막대를 나이샷존에 가깝게 맞췄을 때 발동됨. 굿샷 시 좌우로 공이 휘어져 나가며 나이샷존에서 떨어진 정도에 따라 심하게 휨"));
		this.contents.Add(new KeyValuePair<string, string>("8. 일반샷", "파워 게이지 막대가 나이샷존에서 크게 벗어났을 때 발생함 좌우로 공이 심하게 휘어져 목표 지점에서 벗어날 가능성이 높음"));
		this.contents.Add(new KeyValuePair<string, string>("9. 추천파워", "파워 게이지에서 빨간색 지시선으로 표시되는 대략적인 가이드 바람은 고려되지 않음"));
		this.contents.Add(new KeyValuePair<string, string>("10. 그린", "홀컵 주변의 퍼팅을 하기 위한 잔디밭 (예/ 한번에 그린에 올렸어)"));
		this.contents.Add(new KeyValuePair<string, string>("11. 버디", "기준타수보다 하나 적은 타수로 홀인하는 것 (예/ 파4홀에서 3타로 버디했어!)"));
		this.contents.Add(new KeyValuePair<string, string>("12. 보기", "기준타수보다 하나 많은 타수로 홀인하는 것"));
		this.contents.Add(new KeyValuePair<string, string>("13. 벙커", "모래 구덩이로 공이 빠지면 불리해짐"));
		this.contents.Add(new KeyValuePair<string, string>("14. 칩인", "그린 밖에서 공을 쳐서 홀인하는 것. 추가점수를 획득할 수 있음"));
		this.contents.Add(new KeyValuePair<string, string>("15. 티샷", "경기에서 최초로 공을 치는 것을 이르는 말"));
		this.contents.Add(new KeyValuePair<string, string>("16. 더블보기", "기준타수보다 두개 많은 타수로 홀인하는 것"));
		this.contents.Add(new KeyValuePair<string, string>("17. 이글", "기준타수보다 두개 적은 타수로 홀인하는 것"));
		this.contents.Add(new KeyValuePair<string, string>("18. 알바트로스", "기준타수보다 세개 적은 타수로 홀인하는 것"));
		this.contents.Add(new KeyValuePair<string, string>("19. 홀인원", "한번의 샷으로 홀인하는 것"));
		this.contents.Add(new KeyValuePair<string, string>("20. 오비", "Out of Bound의 약자로 공이 경기장을 벗어난 것 벌점으로 1타가 추가됨"));
		this.contents.Add(new KeyValuePair<string, string>("21. 페어웨이", "그린까지 가는 중간에 놓여있는 공을 치기 좋은 잔디가 있는 지점"));
		this.contents.Add(new KeyValuePair<string, string>("22. 러프", "거친 잔디가 있는 지점으로 공을 치기 어려운 지점"));
		this.contents.Add(new KeyValuePair<string, string>("23. 워터해저드", "공이 물에 빠졌을 때를 이르는 말"));
		this.contents.Add(new KeyValuePair<string, string>("24. +3", "기준타수보다 세개 많은 타수로 홀인하는 것"));
	}
}

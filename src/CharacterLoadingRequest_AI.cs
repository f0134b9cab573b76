using UnityEngine;

/// <summary>
/// Polled from Update until the bundle, and the async load if requested, finish; then builds the
/// character once.
/// </summary>
public class CharacterLoadingRequest_AI : ResourceLoadingRequest {
    public Character_AI character;
    public static float loadingState;
    public CharacterLoadingRequest_AI(AssetBundleCreateRequest _abcr, bool _bUseLoadAsync = false) {
        abcr = _abcr;
        bUseLoadAsync = _bUseLoadAsync;
    }

    public static int itemCount = 1;
    public void Update() {
        if(abcr != null && abcr.isDone) {
            if (abr == null && bUseLoadAsync) {
                abr = CharacterLoader_AI.LoadCharacterAsync(abcr);
            }

            bool bDone = !bUseLoadAsync || abr == null;
            // Without async loading, or when no async load could be started, the request completes as soon as the bundle request is done.
            bDone |= (abr != null && abr.isDone) ? true : false;

            if(bDone) {
                character = CharacterLoader_AI.LoadCharacter(abcr, abr);
                // Each finished character adds 15 / itemCount, so itemCount characters add 15 in
                // total.
                loadingState += 15.0f / itemCount;

                // Clearing both requests stops Update from building the character again.
                abcr = null;
                abr = null;
            }
        }
    }

    public void Destroy() {
        Object.DestroyImmediate(character.gameObject);
    }
}

/*
 * Shows a rotating icon that promotes other apps, sourced from a Parse table and backed by a local
 * cache. Start hides the panel, fills fallback ids and titles for the configured account, then
 * starts a coroutine. If any cached icon file is missing or the refresh interval has passed, the
 * coroutine downloads icons, links and titles and caches them to persistentDataPath and Database;
 * otherwise it reloads the cached PNGs. ShowCrossPromotion then enables the background and one
 * icon at a time, moving to the next icon after ChangeCrossPromotion has been called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Parse;

public class CrossPromotion : MonoBehaviour {

  public const string crossParse = "CrossAndroid";
  /// <summary>
  /// Initial size for textures read from disk; LoadImage replaces it with the PNG's own size.
  /// </summary>
  private const int width = 192;
  private const int height = 192;

  private static CrossPromotion instance;
  public static CrossPromotion Instance {
    get { return instance; }
  }

  public UISprite crossPromotion; //This will be the background
  public List<UITexture> crossPromotionTextures; //All the icons

  private bool gamePendingReview = false;    
  public bool GamePendingReview {
    get { return gamePendingReview; }
  }

  private Texture2D[] dummyIconsCrossPromotion;
  private string[] dummyUrlsCrossPromotion;
  public string[] DummyUrlsCrossPromotion {
    get { return dummyUrlsCrossPromotion; }
  }
  private string[] dummyNamesCrossPromotion;
  public string[] DummyNamesCrossPromotion {
    get { return dummyNamesCrossPromotion; }
  }

  private List<Texture2D> iconsCrossPromotion = new List<Texture2D>();
  private List<string> urlsCrossPromotion = new List<string>();
  private List<string> namesCrossPromotion = new List<string>();

  /// <summary>
  /// Starts true, so the first ShowCrossPromotion already moves one slot past the stored index.
  /// </summary>
  private bool changeCrossPromotion = true;

  void Awake() {
    instance = this;
  }

  void Start() {
    initCrossPromotion();
  }

  private void initCrossPromotion()
  {
    disableCrossPromotion();
    dummyIconsCrossPromotion = AppEventHandlerData.Instance.dummyIconsCrossPromotion;
    // Sized by list capacity; only the first three entries are filled, and for Account.None all
    // entries stay null.
    dummyUrlsCrossPromotion = new string[crossPromotionTextures.Capacity];
    dummyNamesCrossPromotion = new string[crossPromotionTextures.Capacity];
    if(AppEventHandlerData.Instance.account == AppEventHandlerData.Account.AlleTro) {
      dummyUrlsCrossPromotion[0] = "990922650";
      dummyUrlsCrossPromotion[1] = "996986893";
      dummyUrlsCrossPromotion[2] = "932381063";
      dummyNamesCrossPromotion[0] = "Cartoon Monkey Runner";
      dummyNamesCrossPromotion[1] = "Cartoon Panda Run";
      dummyNamesCrossPromotion[2] = "Robber Race Escape";
    } else if(AppEventHandlerData.Instance.account == AppEventHandlerData.Account.Wellanor) {
      dummyUrlsCrossPromotion[0] = "979863138";
      dummyUrlsCrossPromotion[1] = "990200785";
      dummyUrlsCrossPromotion[2] = "987824614";
      dummyNamesCrossPromotion[0] = "Horse Trail Riding";
      dummyNamesCrossPromotion[1] = "MC Airplane Racing";
      dummyNamesCrossPromotion[2] = "Safari Run Free";
    } else if(AppEventHandlerData.Instance.account == AppEventHandlerData.Account.Dradarel) {
      dummyUrlsCrossPromotion[0] = "985688432";
      dummyUrlsCrossPromotion[1] = "983171439";
      dummyUrlsCrossPromotion[2] = "988798593";
      dummyNamesCrossPromotion[0] = "Mine Passengers";
      dummyNamesCrossPromotion[1] = "OMG Horse Races";
      dummyNamesCrossPromotion[2] = "WW2 Shooting";
    } else if(AppEventHandlerData.Instance.account == AppEventHandlerData.Account.JalviTra) {
      dummyUrlsCrossPromotion[0] = "1055300329";
      dummyUrlsCrossPromotion[1] = "1064866877";
      dummyUrlsCrossPromotion[2] = "1057518273";
      dummyNamesCrossPromotion[0] = "Flight Simulator";
      dummyNamesCrossPromotion[1] = "Drag Racing Simulator";
      dummyNamesCrossPromotion[2] = "Wild Animal Simulator";
    }
    StartCoroutine(DownloadCrossPromotion());
  }

  private IEnumerator DownloadCrossPromotion() {
    iconsCrossPromotion.Clear();
    urlsCrossPromotion.Clear();
    namesCrossPromotion.Clear();

    gamePendingReview = false;
    if(!gamePendingReview) {
      bool existsFile = true;
      // The cache counts only when an icon file exists for every slot.
      for(int i = 0 ; i < crossPromotionTextures.Count ; i++) {
        if(!File.Exists(Path.Combine(Application.persistentDataPath, "icon" + i + ".png"))) {
          existsFile = false;
        }
      }
      
      // A network refresh happens when any cached icon is missing or validTimeCrossPromotion
      // reports that the interval has expired.
      if(!existsFile || validTimeCrossPromotion(Database.LoadTimeCrossPromotion())) {
        var query = ParseObject.GetQuery(crossParse).WhereEqualTo("show", "yes").OrderBy("order");
        Task<IEnumerable<ParseObject>> task = query.FindAsync();
         
        // The task is polled once per frame, so the main thread is not blocked while it runs.
        while(!task.IsCompleted)
          yield return null;
      
        IEnumerable<ParseObject> results;
        // Result throws for a faulted or cancelled task; that is turned into null, and the
        // promotion then stays hidden.
        try {
          results = task.Result;
        } catch(System.Exception) {
          results = null;
        }
        if(results != null) {
          foreach (ParseObject res in results) {
            // Each row overwrites the refresh interval, so the last row's time is the one kept.
            Database.SaveCheckTimeCrossPromotion(res.Get<float>("time"));
            ParseFile file = res.Get<ParseFile>("icon");
            WWW webResource = new WWW(file.Url.ToString());
            yield return webResource;
            // A row whose icon fails to load is dropped from all three lists together, which keeps
            // their indexes aligned.
            if(webResource.texture != null) {
              iconsCrossPromotion.Add(webResource.texture);
              urlsCrossPromotion.Add(res.Get<string>("url"));
              namesCrossPromotion.Add(res.Get<string>("title"));
            }
          }
          // Only the smaller of slot count and downloaded icons is applied. Extra downloads are
          // ignored, and unused slots keep their previous texture.
          for(int i = 0 ; i < crossPromotionTextures.Count && i < iconsCrossPromotion.Count ; i++) {
            crossPromotionTextures[i].mainTexture = iconsCrossPromotion[i];
            saveTextureInDisk(iconsCrossPromotion[i], i);
            Database.SaveUrlIconCrossPromotion(i, urlsCrossPromotion[i]);
            Database.SaveNameIconCrossPromotion(i, namesCrossPromotion[i]);
            // The refresh time is stamped once per cached icon, and the last call wins.
            Database.SaveTimeCrossPromotion();
          }
          ShowCrossPromotion();
        }
      } else {
        for(int i = 0 ; i < crossPromotionTextures.Count ; i++) {
          crossPromotionTextures[i].mainTexture = readTextureFromDisk(i);
        }
        ShowCrossPromotion();
      }
    } else {
      for(int i = 0 ; i < crossPromotionTextures.Count ; i++) {
        crossPromotionTextures[i].mainTexture = dummyIconsCrossPromotion[i];
      }
      ShowCrossPromotion();
    }
  }

  private void disableCrossPromotion() {
    crossPromotion.enabled = false;
    for(int i = 0 ; i < crossPromotionTextures.Count ; i++) {
      crossPromotionTextures[i].enabled = false;
    }
  }

  private bool isCrossPromotionEnabled() {
    return crossPromotion.enabled;
  }

  public void ShowCrossPromotion() {
    crossPromotion.enabled = true;
    // Example with three slots: a stored index of 2 with a pending change becomes 3, wraps to 0,
    // and slot 0 is shown and saved. Without a change the stored index is kept, wrapping to 0 only
    // if the slot count has dropped.
    int i = Database.LoadPrevIconCrossPromotion();
    if(changeCrossPromotion) {
      i++;
      if(i >= crossPromotionTextures.Count) {
        i = 0;
      }
      changeCrossPromotion = false;
    } else {
      if(i >= crossPromotionTextures.Count) {
        i = 0;
      }
    }
    for(int j = 0 ; j < crossPromotionTextures.Count ; j++) {
      if(j == i) {
        crossPromotionTextures[j].enabled = true;
        Database.SavePrevIconCrossPromotion(j);
      } else {
        crossPromotionTextures[j].enabled = false;
      }
    }
  }

  public void ChangeCrossPromotion() {
    changeCrossPromotion = true;
  }

  private void saveTextureInDisk (Texture2D texture, int index) {
    byte[] bytes = texture.EncodeToPNG();
    File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "icon" + index + ".png"), bytes);
  }

  private Texture2D readTextureFromDisk (int index) {
    Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
    byte[] bytes = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "icon" + index + ".png"));
    texture.LoadImage(bytes);
    return texture;
  }

  private bool validTimeCrossPromotion(long time) {
    // The stored value is treated as DateTime ticks. With an interval of 24 and 30 hours elapsed,
    // this returns true and a refresh follows.
    System.TimeSpan t = new System.TimeSpan(System.DateTime.UtcNow.Ticks - time);
    if(t.TotalHours > Database.LoadCheckTimeCrossPromotion())
      return true;
    return false;
  }

}

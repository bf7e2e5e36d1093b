using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LansaNix.ClientHooks;

// The login screen's own button is cloned here and put under the password field,
// labelled "Criar conta" and with a note saying what a first login does; the original
// stays where it is.
//
// The clone's handlers are removed and replaced with ours: the account name and password
// are checked, a confirmation is asked, and then the original button is pressed, so the
// first login creates the account.
public static class LoginSignUp
{
  const string CloneName = "LansaNix_SignUp_Btn";
  const string HintName = "LansaNix_SignUp_Hint";
  const string Label = "Criar conta";
  const string Hint = "Primeira vez? Escolha uma conta e uma senha e clique em Criar conta.";
  const int NameMin = 4, NameMax = 24, PasswordMin = 6, PasswordMax = 128;
  static Button? _enter;
  static TMP_InputField? _account, _password;
  const string MainHud = "UI_Sys_Main_MainMenuWidget_PC(Clone)";

  static int _calls;

  internal static void Tick()
  {
    // Runs every sixth call.
    if (++_calls % 6 != 0) return;
    // the button belongs to the login screen only, so nothing is done while the main window is on screen.
    if (UnityEngine.GameObject.Find(MainHud) != null) return;
    // the password field of the account screen
    var existing = UnityEngine.Object.FindObjectsOfType<TMP_InputField>()
      .FirstOrDefault(field => field.gameObject.activeInHierarchy && (field.contentType == TMP_InputField.ContentType.Password || field.inputType == TMP_InputField.InputType.Password));
    if (existing == null) return;
    var holder = existing.transform;
    while (holder.parent != null && holder.name.IndexOf("AccountPassword", StringComparison.OrdinalIgnoreCase) < 0) holder = holder.parent;
    if (holder.name.IndexOf("AccountPassword", StringComparison.OrdinalIgnoreCase) < 0) return;
    // The clone's presence marks the screen as already done, and from then on only the test hook
    // runs.
    if (holder.GetComponentsInChildren<Transform>(true).Any(t => t.name == CloneName)) { TestTick(); return; }
    var account = holder.GetComponentsInChildren<TMP_InputField>(true).FirstOrDefault(field => field != existing);
    var original = holder.GetComponentsInChildren<Button>(true)
      .FirstOrDefault(b => b.GetComponentInParent<TMP_InputField>() == null);
    if (account == null || original == null || original.transform.parent == null) return;
    _enter = original;
    _account = account;
    _password = existing;
    var source = (RectTransform)original.transform;
    var copy = UnityEngine.Object.Instantiate(original.gameObject, source.parent, false); // same canvas and scaling
    copy.name = CloneName;
    var rect = (RectTransform)copy.transform;
    // Example: a 60-unit-tall button gives (60+12)*0.52 = 37.44 units of offset.
    var gap = (source.rect.height + 12f) * 0.52f;
    rect.anchoredPosition = new Vector2(source.anchoredPosition.x, source.anchoredPosition.y - gap); // under the password
    copy.SetActive(true);
    // The copied listeners would log in straight away, so they are dropped before our Click
    // handler is added.
    foreach (var button in copy.GetComponentsInChildren<Button>(true)) button.onClick.RemoveAllListeners();
    Quiet(copy);
    // If the clone has no Button, the Click goes on the clone's root object.
    var leaving = copy.GetComponentsInChildren<Button>(true).Select(b => b.gameObject).Distinct().DefaultIfEmpty(copy).ToList();
    foreach (var piece in leaving) piece.AddComponent<Click>();
    foreach (var text in copy.GetComponentsInChildren<TMP_Text>(true)) text.text = Label;
    // The explanation is a bare text under the button, in the same family as the button's
    // own caption but with no framed set behind it, so it reads as text rather than a control.
    var template = copy.GetComponentsInChildren<TMP_Text>(true).FirstOrDefault();
    if (template != null)
    {
      var annotation = UnityEngine.Object.Instantiate(template.gameObject, source.parent, false);
      annotation.name = HintName;
      Quiet(annotation);
      var label = annotation.GetComponent<TMP_Text>();
      label.text = Hint;
      label.enableAutoSizing = false;
      // Auto-sizing is off and the font size has a floor of 16, so the note stays readable.
      label.fontSize = Mathf.Max(16f, template.fontSize * 0.9f);
      label.enableWordWrapping = false;
      label.overflowMode = TextOverflowModes.Overflow;
      label.alignment = TextAlignmentOptions.Center;
      label.color = Color.white;
      label.outlineColor = new Color32(40, 30, 60, 255);
      label.outlineWidth = 0.22f;
      label.raycastTarget = false;
      var frame = (RectTransform)annotation.transform;
      frame.anchorMin = source.anchorMin;
      frame.anchorMax = source.anchorMax;
      frame.pivot = new Vector2(0.5f, 0.5f);
      frame.sizeDelta = new Vector2(900f, 28f);
      // 1.85 gaps down puts the note below the clone, which itself sits one gap down.
      frame.anchoredPosition = new Vector2(source.anchoredPosition.x, source.anchoredPosition.y - gap * 1.85f); // under the button
      annotation.SetActive(true);
    }
    Debug.Log($"[LansaNix.SignUp] button added under {Path(source)}");
    _testAt = Time.realtimeSinceStartup;
  }

  static float _testAt;
  static int _testStep;

  // LANSANIX_TEST_SIGNUP=account:password presses the button once (for tests only)
  static void TestTick()
  {
    var test = Environment.GetEnvironmentVariable("LANSANIX_TEST_SIGNUP");
    var split = test?.IndexOf(':') ?? -1;
    // Without a colon in the variable, the test does nothing.
    if (split < 0 || _enter == null || _account == null || _password == null) return;
    var waited = Time.realtimeSinceStartup - _testAt;
    // Fill-and-press happens 3s after the button is added, and the confirm happens after 8s, only
    // when LANSANIX_TEST_SIGNUP_YES=1.
    if (_testStep == 0 && waited > 3f)
    {
      _testStep = 1;
      _account.text = test!.Substring(0, split);
      _password.text = test.Substring(split + 1);
      Debug.Log("[LansaNix.SignUp] teste: Criar conta");
      Pressed();
    }
    else if (_testStep == 1 && waited > 8f)
    {
      _testStep = 2;
      if (Environment.GetEnvironmentVariable("LANSANIX_TEST_SIGNUP_YES") != "1") return;
      var yes = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.activeInHierarchy && b.GetComponentsInChildren<TMP_Text>(false).Any(t => (t.text ?? "").Trim() == "Criar"));
      Debug.Log($"[LansaNix.SignUp] teste: confirmar {yes != null}");
      yes?.onClick.Invoke();
    }
  }

  // the caption keeps its look, but the original's own click handling and its text
  // translation are turned off
  static void Quiet(GameObject piece)
  {
    foreach (var behaviour in piece.GetComponentsInChildren<MonoBehaviour>(true))
      if ((behaviour is IPointerClickHandler && behaviour is not Button && behaviour is not Graphic) || behaviour.GetType().Name == "LangTransUtils_TMP")
        behaviour.enabled = false;
  }

  static string Path(Transform transform)
  {
    var result = transform.name;
    for (var i = 0; i < 4 && transform.parent != null; i++) { transform = transform.parent; result = transform.name + "/" + result; }
    return result;
  }

  // null means no reason to stop (the check is pure, so tests reach it).
  internal static string? Problem(string name, string password)
  {
    if (name.Length == 0) return "Escolha um nome de conta.";
    if (name.Length < NameMin || name.Length > NameMax) return $"A conta tem de {NameMin} a {NameMax} caracteres.";
    // Only ASCII letters, digits and underscore pass; the c < 128 check excludes accented letters
    // that char.IsLetterOrDigit would accept.
    if (!name.All(c => c < 128 && (char.IsLetterOrDigit(c) || c == '_'))) return "A conta só tem letras, números e sublinhado.";
    // The password is not trimmed, so its spaces count toward the length.
    if (password.Length < PasswordMin) return $"A senha tem no mínimo {PasswordMin} caracteres.";
    if (password.Length > PasswordMax) return $"A senha tem no máximo {PasswordMax} caracteres.";
    return null;
  }

  static float _clickedAt = -10f;

  static void Pressed()
  {
    if (_enter == null || _account == null || _password == null) return;
    // Presses less than 1s apart are ignored, which also covers several Click components firing on
    // the same press.
    if (Time.realtimeSinceStartup - _clickedAt < 1f) return;
    _clickedAt = Time.realtimeSinceStartup;
    var name = (_account.text ?? "").Trim();
    var password = _password.text ?? "";
    var problem = Problem(name, password);
    if (problem != null) { VoiceClient.ShowTip(problem); return; }
    System.Action create = () =>
    {
      Debug.Log("[LansaNix.SignUp] creating by the first login");
      if (_enter != null) _enter.onClick.Invoke();
    };
    try { NativeIdleShop.LocalAsk("Criar conta", $"Criar a conta {name}?\nGuarde a senha: ela vale no jogo e no site.", "Criar", "", create); }
    catch (Exception e) { Debug.LogWarning($"[LansaNix.SignUp] confirm: {e.Message}"); create(); }
  }

  sealed class Click : MonoBehaviour, IPointerClickHandler
  {
    public void OnPointerClick(PointerEventData eventData) => Pressed();
  }
}

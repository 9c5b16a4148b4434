/*
 * Runs a touch-driven scratch-off challenge. Begin loads a texture named by the scrape settings,
 * shows it on the GUI helper texture and counts its non-transparent pixels. While the QTE is
 * running, Update passes single-touch positions to EraseAt, which maps screen coordinates to
 * texture pixels, clears alpha inside a circular brush and counts newly erased pixels. When the
 * erased fraction reaches the acceptance threshold, the result becomes success and End restores
 * the GUI, drawing and camera drag and then destroys the object. Terminate reports failure
 * instead.
 */
using UnityEngine;

public class ScrapeSymbolQTE: AQTE {

		private Texture2D erasableTexture;

		/// <summary>
		/// Working copy of the texture's pixels; EraseAt reloads it from the texture before every
		/// stroke.
		/// </summary>
		private Color[] pixels;

		private UITexture screenTexture;

		private bool qteEnded = false;

		private int rubberSize = 10;

		/// <summary>
		/// Screen-space corners of the helper texture, taken from its PivotTop and PivotBottom
		/// children in Begin; EraseAt uses them to map touches to pixels.
		/// </summary>
		private Vector2 leftTop;

		private Vector2 rightBottom;
		
		/// <summary>
		/// Starts at the screen origin, so the first touch passes the movement gate unless it lands
		/// within a brush tenth of (0,0).
		/// </summary>
		private Vector2 lastPosition = Vector2.zero;

		/// <summary>
		/// Denominator of the success ratio, filled once by CalcPixelsSet.
		/// </summary>
		private int calculatedNonTransparentPixels = 0;

		private int erasedNonTransparentPixels = 0;

		private float acceptanceThreshold = 0.95f;



		/// <summary>
		/// Ends with a false result without checking the erased fraction; unlike End, it also
		/// destroys the cloned texture.
		/// </summary>
		public override void Terminate() {

				result = new BooleanQTEResult (false);
				NotifyEnd ();
				OnFinish = null;
				
				GameGUIController.Instance.HelperTexture.SetActive (false);
				SpellsController.Instance.SpellRenderer.DrawingEnabled = false;

				CameraManager.Instance.enableCameraDrag (0);

				Destroy (gameObject);
				Destroy (erasableTexture);
		}

		protected override void Begin() {

				Object loadedTexture = Resources.Load("Specials/" +  SpecialsSettings.Instance.scrapeQTE.GetRandomScrape());
				// Instantiate works on a clone, so the pixel writes in EraseAt do not alter the
				// loaded resource.
				erasableTexture = loadedTexture == null ? null : (Texture2D) Instantiate(loadedTexture);

				// A missing or unnamed resource fails the QTE immediately through End, before any
				// GUI or input state changes.
				if (erasableTexture == null) {
						result = new BooleanQTEResult (false);
						End();
						return;
				}

				acceptanceThreshold = SpecialsSettings.Instance.scrapeQTE.acceptanceMinThreashold;
				rubberSize = SpecialsSettings.Instance.scrapeQTE.eraserSize;

				GameGUIController.Instance.HelperTexture.SetActive (true);

				screenTexture = GameGUIController.Instance.HelperTexture.GetComponentInChildren<UITexture> ();
				screenTexture.mainTexture = erasableTexture;

				leftTop = UICamera.mainCamera.WorldToScreenPoint (GameGUIController.Instance.HelperTexture.transform.FindChild ("PivotTop").position);
				rightBottom = UICamera.mainCamera.WorldToScreenPoint (GameGUIController.Instance.HelperTexture.transform.FindChild ("PivotBottom").position);

				Debug.Log (string.Format("LEFT TOP {0}, RIGHT BOTTOM {1}", leftTop, rightBottom));

				CameraManager.Instance.disableCameraDrag();
				SpellsController.Instance.SpellRenderer.DrawingEnabled = true;
				MasterAudio.PlaySound (SoundsSettings.Instance.ChangeQTEState);
				GameGUIController.Instance.BattleGUI.hideUndo();
				// Must run after erasableTexture is assigned; it sets the denominator that EraseAt
				// divides by.
				CalcPixelsSet ();
		}



		protected override void End() {

				// Set first so Update stops calling EraseAt in the frames before Destroy takes
				// effect.
				qteEnded = true;
				NotifyEnd ();
				OnFinish = null;
				
				GameGUIController.Instance.BattleGUI.showUndo();
				GameGUIController.Instance.HelperTexture.SetActive (false);
				SpellsController.Instance.SpellRenderer.DrawingEnabled = false;

				CameraManager.Instance.enableCameraDrag (2.0f);

				Destroy (gameObject);
		}

		private void CalcPixelsSet() {

				pixels = erasableTexture.GetPixels();

				for (var i = 0; i < pixels.Length; ++i) {
					// Counts only pixels with alpha above zero, so fully transparent areas never
					// count toward success.
					if (pixels [i].a > 0) {
						calculatedNonTransparentPixels++;
					}
				}
		}

		private void EraseAt(Vector2 erasePosition) {

			// Movement gate: with rubberSize 10, a touch that has moved less than 1 screen unit
			// since the last erase is ignored.
			if (Vector2.Distance (lastPosition, erasePosition) < rubberSize * 0.1) {
				return;
			}

				pixels = erasableTexture.GetPixels ();

				// Screen y grows upward, so y is measured from the bottom corner, which matches
				// the bottom-to-top row order of GetPixels.
				Vector2 scaledErasePositionTemp = new Vector2 (erasePosition.x - leftTop.x, erasePosition.y - rightBottom.y);
				// Example: leftTop (100,500), rightBottom (300,300), 256x256 texture, touch
				// (200,400) → offset (100,100) → pixel (128,128).
				Vector2 scaledErasePosition = new Vector2 (scaledErasePositionTemp.x / (rightBottom.x - leftTop.x) * erasableTexture.width, scaledErasePositionTemp.y / (leftTop.y - rightBottom.y) * erasableTexture.height);

				var pixelPosX = (int) scaledErasePosition.x;
				var pixelPosY = (int) scaledErasePosition.y;

				var rubberTempPosition = Vector2.zero;

				// The division is integer: with rubberSize 10 or 11 the radius is 5, and it is
				// then squared to 25 for the distance test.
				float rubberSizeDivided = rubberSize / 2;

				rubberSizeDivided *= rubberSizeDivided;

				var pixelColor = new Color();

				// Scans a box 2·rubberSize tall and rubberSize wide; the radius test below trims
				// it to a disc of radius rubberSize/2.
				for (var i = pixelPosY - rubberSize; i < pixelPosY + rubberSize; i++) {
						for (var j = pixelPosX - rubberSize/2; j < pixelPosX + rubberSize/2; j++) {

								rubberTempPosition.x = j - pixelPosX;
								rubberTempPosition.y = i - pixelPosY;
								if (rubberTempPosition.sqrMagnitude > rubberSizeDivided) {
										continue;
								}

								// Brush pixels that fall outside the texture are skipped, so
								// strokes near the edge never index out of range.
								if (j >= 0 && j < erasableTexture.width && i >= 0 && i < erasableTexture.height) {

										pixelColor = pixels [j + erasableTexture.width * i];
										// Only pixels still opaque add to the count, so scratching
										// the same spot twice does not inflate progress.
										if (pixelColor.a > 0) {
											erasedNonTransparentPixels++;
											pixelColor.a = 0;
										}
										pixels [j + erasableTexture.width * i] = pixelColor;
								}
						}
				}

				erasableTexture.SetPixels (pixels);
				erasableTexture.Apply ();

				screenTexture.mainTexture = erasableTexture;

				lastPosition = erasePosition;
				MasterAudio.PlaySound (SoundsSettings.Instance.UserQTEAction);

				// Example: 1000 opaque pixels with threshold 0.95 succeed once 950 have been
				// erased.
				if (((float) erasedNonTransparentPixels / (float)calculatedNonTransparentPixels) >= acceptanceThreshold) {
					result = new BooleanQTEResult(true);
						End ();
				}
		}


		private void Update() {

				// Only exactly one touch erases; multi-touch frames are ignored.
				if (!qteEnded && Input.touches.Length == 1 ) {
					EraseAt (Input.touches[0].position);
				}
		}
}

/*
 * Highlights one of three bottom navigation buttons. A click is ignored while GameKeys.Upgrading
 * is set. Otherwise it goes to the camera controller, whose returned index picks the highlight; -1
 * or 0 keeps the current one. Highlighting first resets all three buttons, then raises the chosen
 * base 10 units, grows its pivot to 1.1 over 0.2 seconds and turns its shadow green.
 */
using UnityEngine;
using UnityEngine.UI;

public class PfGlobalNav : MonoBehaviour {

		public Color _Brown;
		public Color _Green;

		[SerializeField]
		GameObject[] _Base;

		[SerializeField]
		GameObject[] _Pivot;

		[SerializeField]
		Shadow[] _Shadow;
		UiGameplay _refGamePlay;
		public UiGameplay _RefGamePlay
		{
			get {
				if( _refGamePlay == null )
					_refGamePlay = GetComponentInParent<UiGameplay>();

				return _refGamePlay;
			}
		}

		float restY;
		public GameObject _PanelRef;

		void Awake()
		{
				// The first base's height serves as the rest height for every base.
				restY = _Base[0].transform.localPosition.y;
		}

		void OnEnable()
		{
				// Button 1 is highlighted every time the bar is enabled.
				HighLightSelected( 1 );
		}

		public void OnButtonClick( int i )
		{
				if( GameKeys.Upgrading )
						return;

				int index = _RefGamePlay._CameraController.OnGlobalNavClick( i );

				if( index == -1 || index == 0 )
						return;

				HighLightSelected(index);
		}

		Vector3 tempPos = Vector3.zero;
		public void HighLightSelected( int i )
		{
				Reset();

				LeanTween.scale( _Pivot[i], Vector3.one * 1.1f, 0.2f );

				LeanTween.moveLocalY( _Base[i], restY + 10f, 0f );

				_Shadow[i].effectColor = _Green;

		}

		public void Reset()
		{
				// Walks exactly three entries, so each array needs at least three elements.
				for( int i = 0; i < 3; i++ )
				{
						LeanTween.moveLocalY( _Base[i], restY, 0f );

						LeanTween.scale( _Pivot[i], Vector3.one, 0f );

						_Shadow[i].effectColor = _Brown;
				}
		}
}

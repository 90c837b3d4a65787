/*
 * Every click opens the door UI panel. The first click also shows the scream image and plays the
 * sound, and each later click shows the plain image silently.
 */
using UnityEngine;

public class Door : MonoBehaviour,IClickable
{
    [SerializeField] private GameObject _doorUIPanel;
    [SerializeField] private GameObject _screamImage;
    [SerializeField] private GameObject _simpleImage;
    [SerializeField] private AudioSource _source;
    
    private bool _isFirstClick = true;

    private void Awake()
    {
        // Replaces any source set in the inspector with the AudioSource on this object.
        _source = GetComponent<AudioSource>();
    }

    public void OnClick()
    {
        if (_isFirstClick)
        {
            _isFirstClick = false;
            
            _screamImage.SetActive(true);
            _simpleImage.SetActive(false);
            _source.Play();
        }
        else
        {
            _screamImage.SetActive(false);
            _simpleImage.SetActive(true);
        }
        _doorUIPanel.SetActive(true);
        
    }
}

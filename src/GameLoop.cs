/*
 * Runs one GameState at a time, passing each frame's Update to UpdateGs and OnGUI to DrawGs.
 */
using UnityEngine;

public class GameLoop : MonoBehaviour {
    
    public static GameLoop Instance = null;

    public GameState StartGameState;
    public GameState DeadGameState;

    GameState _currentState;

    void OnApplicationPause(bool pauseStatus)
    {
        // Quits on every pause callback, whether pausing or resuming.
        Application.Quit();
    }

    void Start()
    {
        Instance = this;

        if (StartGameState != null)
            ChangeState(StartGameState);
    }

    GameState _nextState;
	// Update is called once per frame
	void Update ()
    {
        // A change requested by ChangeState takes effect here: EndGs runs on the old state, then
        // BeginGs on the new one, then UpdateGs in the same frame.
        if (_nextState != null)
        {
            if (_currentState != null)
            {
                _currentState.EndGs();
            }

            _currentState = _nextState;
            _nextState = null;

            if (_currentState != null)
            {
                _currentState.BeginGs();
            }
        }

        if (_currentState != null)
            _currentState.UpdateGs();
	}

    void OnGUI()
    {
        if (_currentState != null)
        {
            _currentState.DrawGs();
        }
    }

    public void ChangeState(GameState state)
    {
        _nextState = state;
    }
}

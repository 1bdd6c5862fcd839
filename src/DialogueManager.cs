/*
 * Plays conversation lines from LocalData dialogue groups one at a time in a coroutine, showing
 * each through the application's dialogue UI. The Play calls resolve a group and id to a list and
 * drop singular lines the user has already completed. They then either start the list at once,
 * replacing any running one, or queue it while play is blocked; PopQueue later plays the oldest
 * queued list. Skip, ResumeDialogues and Pause/Unpause steer the running coroutine through shared
 * flags. A list played to its end marks its singular lines completed and saves the user.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Malee.Hive.Linq;

public class DialogueManager : Singleton<DialogueManager>
{
	public enum DialogueType
	{
		Nate,
		Sully
	}

	public enum DialogueInteraction
	{
		None,
		WaitForInput,
		BlockInput
	}
	
	public static DialogueManager instance { get { return _instance; }}
	public bool isPlaying                  { get { return _isPlaying; }}
	public bool blockInput                 { get { return _blockInput; }}
	public bool isPaused                   { get { return _isPaused; }}
	public bool waitingForAction           { get { return _waitingForAction; }}
	public bool hasQueue                   { get { return _queue.Count > 0; }}
	
	private Queue<List<DialogueData>>  _queue = new Queue<List<DialogueData>>();
	/// <summary>
	/// The list now playing; EndDialogues marks every entry in it complete.
	/// </summary>
	private List<DialogueData>         _currentDialogueData = new List<DialogueData>();

	private bool      _blockInput;
	private bool      _blockPlay;
	private bool      _waitingForAction;
	private bool      _isPlaying;
	private Coroutine _routine;
	private bool      _isPaused;
	private bool      _skip;
	private DialogueItem _current;

	public bool HasDialogues(string group)
	{
		return HasDialogues(group, string.Empty);
	}
	
	public bool HasDialogues(string group, string id)
	{
		DialogueGroup dialogueGroup;
		
		if (LocalData.Dialogue.TryGetValue(group, out dialogueGroup))
		{
			return dialogueGroup.HasList(id);
		}

		return false;
	}

	public void BlockDialogues()
	{
		_blockPlay = true;
	}
	
	public void UnblockDialogues()
	{
		_blockPlay = false;
	}

	public void PopQueue()
	{
		if (_queue.Count > 0)
		{
			PlayDialogues(_queue.Dequeue());
		}
	}
	
	public void StartLevel(Level level)
	{
		if (level.chapter.IsTutorial)
		{
			PlayDialogues("Tutorial Chapter", "Level_" + level.index + "_Start");
		}
		else
		{
			string group = "Chapter " + level.chapter.index;
			string id = "Level_" + level.index + "_Start";
			
			if (HasDialogues(group, id))
			{
				PlayDialogues(group, id);
			}
			else
			{
				// Levels without their own start dialogue get a random line Start_0 to Start_20
				// (the int max of Range is exclusive), played with the default 0.5 chance.
				PlayGameplay("Start_" + UnityEngine.Random.Range(0, 21));
			}
		}
	}

	public void EndLevel(Level level)
	{
		if (level.chapter.IsTutorial)
		{
			PlayDialogues("Tutorial Chapter", "Level_" + level.index + "_End");
		}
		else
		{
			PlayGameplay("End_" + UnityEngine.Random.Range(0, 2));
		}
	}

	public void PlayGameplay(string id)
	{
		PlayGameplay(id, 0.5f);
	}
	
	public void PlayGameplay(string id, float chance)
	{
		// Random.value lies in [0, 1] inclusive, so chance 1 always passes. Nothing starts while a
		// list is already playing.
		if (!_isPlaying && UnityEngine.Random.value <= chance)
		{
			PlayDialogues("Gameplay", id);
		}
	}

	public void PlayDialogues(string group)
	{
		PlayDialogues(group, string.Empty);
	}	
	
	public void PlayDialogues(string group, string id)
	{
		PlayDialogues(GetDialogues(group, id));
	}

	public void PlayDialogues(List<DialogueData> dialogueList)
	{
		if (ValidateDialogueList(dialogueList, out dialogueList))
		{
			// While blocked, the list waits in the queue instead of interrupting, and plays only
			// when PopQueue is called.
			if (_blockPlay)
			{
				QueueDialogues(dialogueList);
			}
			else
			{
				// Stops any running list and its coroutine first, so two lists never drive the UI
				// at once.
				StopDialogues();
				_currentDialogueData = dialogueList;
				_routine = StartCoroutine(Play(dialogueList));
			}
		}
	}

	public void ResumeDialogues()
	{
		_waitingForAction = false;
	}
	
	public void Pause()
	{
		_isPaused = true;
		
		if (_current != null)
		{
			_current.HideItem();
		}
	}
	
	public void Unpause()
	{
		_isPaused = false;
		
		if (_current != null)
		{
			_current.ShowItem();
		}
	}
	
	public void Skip()
	{
		// Skip only shortens timed lines; lines that wait for an action or block input ignore it.
		if (_isPlaying && !_waitingForAction && !_blockInput)
		{
			_skip = true;
		}
	}
	
	public void StopDialogues(bool instant = true)
	{
		if (_isPlaying)
		{
			_isPlaying = false;
			_blockInput = false;
			_isPaused = false;

			// The hide is deferred to the end of the animation and skipped if another list has
			// started meanwhile, so the new conversation's panel stays open.
			if (_current != null && !instant)
			{
				_current.AnimateOut(() =>
				{
					if (!_isPlaying)
					{
						ApplicationManager.instance.ui.dialogue.Hide(); 
					}
				});
			}
			else
			{
				ApplicationManager.instance.ui.dialogue.Hide();
			}

			_current = null;
		}
		
		if (_routine != null)
		{
			StopCoroutine(_routine);
			_routine = null;
		}
	}
	
	public void EndDialogues(bool instant = true)
	{
		if (_isPlaying)
		{
			_isPlaying = false;
			_blockInput = false;
			_isPaused = false;
			
			if (_current != null && !instant)
			{
				_current.AnimateOut(() =>
				{
					if (!_isPlaying)
					{
						ApplicationManager.instance.ui.dialogue.Hide(); 
					}
				});
			}
			else
			{
				ApplicationManager.instance.ui.dialogue.Hide();
			}
			
			foreach (var data in _currentDialogueData)
			{
				// Marks every line complete, not only singular ones, and does not save the user.
				User.Instance.CreateDialogueState(data).Complete();
			}
			
			_current = null;
		}
		
		if (_routine != null)
		{
			StopCoroutine(_routine);
			_routine = null;
		}
	}
	
	protected override void SetProperties()
	{
		_isPlaying = false;
		_blockInput = false;
		_blockPlay = false;
		_waitingForAction = false;
		_skip = false;
	}

	private void QueueDialogues(List<DialogueData> dialogueList)
	{
		_queue.Enqueue(dialogueList);
	}

	private List<DialogueData> GetDialogues(string group, string id)
	{
		DialogueGroup dialogueGroup;
        
		if (LocalData.Dialogue.TryGetValue(group, out dialogueGroup))
		{
			return dialogueGroup.GetList(id);
		}
        
		return null;
	}

	private bool ValidateDialogueList(List<DialogueData> list, out List<DialogueData> result)
	{
		result = list;

		if (list != null && list.Count > 0)
		{
			// A singular line is kept only until the user's saved state for it is completed; other
			// lines always stay.
			result = list.Where(dialogue =>
			{
				if (dialogue.singular && User.Instance.HasDialogueState(dialogue))
				{
					return !User.Instance.GetDialogueState(dialogue).completed;
				}
				
				return true;	
			});
		}
		
		// False for a null, empty or fully filtered list, in which case the caller neither plays
		// nor queues anything.
		return result != null && result.Count > 0;
	}
	
	private IEnumerator Play(List<DialogueData> dialogueList)
	{
		_isPlaying = true;
		ApplicationManager.instance.ui.dialogue.Show();
		
		int index = 0;
		int count = dialogueList.Count;
		List<DialogueData> singular = new List<DialogueData>();
		DialogueType? lastType = null;
		
		Dictionary<DialogueType, bool> characterHidden = new Dictionary<DialogueType, bool>
		{
			{ DialogueType.Nate, true },
			{ DialogueType.Sully, true }
		};

		while (index < count && _isPlaying)
		{
			DialogueData data = dialogueList[index];

			// When the same character speaks twice in a row, playback waits until the previous
			// item's out animation has flagged that character hidden.
			if (lastType == data.type)
			{
				while (!characterHidden[data.type])
				{
					yield return 0;
				}
			}
			
			lastType = data.type;
			characterHidden[data.type] = false;
			_current = ApplicationManager.instance.ui.dialogue.ShowDialogue(data);
			_blockInput = data.interaction == DialogueInteraction.BlockInput;
			_waitingForAction = data.interaction == DialogueInteraction.WaitForInput;
			_skip = false;
			
			// Check for either wait for input type
			if (_waitingForAction)
			{
				while (_waitingForAction)
				{
					yield return 0;
				}
			}
			// Otherwise use duration
			else
			{
				float t = 0;

				while (t < data.duration && !_skip)
				{
					// Paused time does not count. For example, a 3 second line paused for 2
					// seconds stays up about 5 seconds.
					t += (_isPaused ? 0 : Time.deltaTime);
					yield return 0;
				}
			}
			
			if (data.singular) singular.Add(data);
			
			if (_current != null)
			{
				DialogueType outType = data.type;
				// Marks this line's character hidden once its out animation ends, which releases
				// the wait above for the next line.
				_current.AnimateOut(() => { characterHidden[outType] = true; });
			}
			
			// Use a delay specified by the data
			yield return new WaitForSeconds(data.delay);
			index++;
		}
		
		// Set any singular data as completed
		if (index >= count && singular.Count > 0)
		{
			// Lists cut short by _isPlaying turning false leave index below count and record no
			// completions.
			foreach (var data in singular)
			{
				User.Instance.CreateDialogueState(data).Complete();
			}
			
			User.Save();
		}

		// After a full run _isPlaying is still true, so this hides the dialogue UI and clears the
		// routine handle.
		StopDialogues();
	}
}

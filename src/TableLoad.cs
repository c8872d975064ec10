/*
 * Loads every game data table from its .bytes asset and signals once all have been read.
 * DoTableLoad uses reflection to call each public table method. Each of those calls Read<T>, which
 * queues a job and runs DoRead at once, so loading is synchronous. The shared counters loads and
 * tables decide when DoLoadComplete fires.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;


public class TableLoad : MonoBehaviour
{
	private int loads;									// 로드된 테이블 개수
	private int tables = 0;                 			// 전체 테이블 수
    private Queue<ReadJobData> jobs = new Queue<ReadJobData>();	// 로드할 테이블 파일명 큐

	public Action DoLoadComplete;				// DoTableLoad로 로드 완료되었을떄 전달할 파라메터

    public void Bundles() { Read<Bundles>(); }
	public void Cash() { Read<Cash>(); }
	public void Gesture() { Read<Gesture>(); }
	public void Icon() { Read<Icon>(); }
	public void Item() { Read<Item>(); }
	public void ItemGroup() { Read<ItemGroup>(); }
	public void ItemSets() { Read<ItemSets>(); }
	public void ItemStyle() { Read<ItemStyle>(); }
	public void ItemTrigger() { Read<ItemTrigger>(); }
	public void Message() { Read<Message>(); }
	public void Multilingual() { Read<Multilingual>(); }
	public void Overlap() { Read<Overlap>(); }
	public void Quest() { Read<Quest>(); }
	public void Rank() { Read<Rank>(); }
	public void Scratch() { Read<Scratch>(); }
	public void Sound() { Read<Sound>(); }
	public void Sticker() { Read<Sticker>(); }
	public void StickerGroup() { Read<StickerGroup>(); }
	public void Theme() { Read<Theme>(); }
	public void Tutorial() { Read<Tutorial>(); }

    private void DoRead()
    {
		while (jobs.Count > 0) {

			ReadJobData data = jobs.Dequeue();

			// A null result skips the job without counting it, so loads stays below tables and
			// DoLoadComplete is never called.
			byte[] b = CAssetControl.LoadStream(data.tableDBPath);

			if (b == null) {
				
				continue;

			}

			MemoryStream stream = new MemoryStream(b);

			BinaryReader br = new BinaryReader(stream);

			data.action(br, stream);
					
		}
        
        // This check runs after every drain of the queue, so the callback fires inside the call
        // that loads the last table.
        if (loads == tables) {

			if (DoLoadComplete != null) {

				DoLoadComplete();

			}

        }

    }

    private bool Read<T>() where T : BReader, new() 
    {
        // The lowered type name picks the file; for example, Cash gives cash.bytes.
        string name = typeof(T).ToString().ToLower();

        string tableDBPathName = string.Format ("{0}.bytes", name);

		jobs.Enqueue(new ReadJobData ( tableDBPathName, (BinaryReader reader, MemoryStream stream) => {
			
			int maxCount = 0;
			
			while (stream.Position < stream.Length) {
				
				T data = new T();
				
				maxCount++;
				
				// A record that fails to read ends this table.
				if (!data.Read(reader)) {
					
					break;
					
				}
				
				if (!data.Regist()) {
					
					Debug.Log(typeof(T).ToString() + " : Aleady Exist ID : " + data.NUM);
					
				}
				
			}
			
			loads++;

			reader.Close ();
			stream.Close ();

		}));

        DoRead();          

        return true;
    }

	public void DoTableLoad( Action complete = null)
	{
		Type type = typeof(TableLoad);
		System.Reflection.MethodInfo[] arrMthd = type.GetMethods(System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance);
		// Every public declared instance method except DoTableLoad is counted and invoked, so with
		// the 20 table methods here tables is 20. Adding any public method to this class changes
		// both the count and what gets invoked.
		tables = arrMthd.Length - 1;

		// Set before the invokes because completion is checked inside each Read<T> call.
		DoLoadComplete = complete;

		for (int i = 0; i < arrMthd.Length; ++i) {
            if (arrMthd[i].Name.Equals("DoTableLoad"))
            {
                continue;
            }
			// 테이블 데이터 읽기
			arrMthd[i].Invoke (this, null);

		}
	
	}

}

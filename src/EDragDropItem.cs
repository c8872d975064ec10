/*
 * Adds game behaviour to a draggable sticker. Presses and drops are forwarded to CChildStickerUI,
 * a pressed clone may be resized to its table size, and touching an object named trash_group
 * removes the sticker.
 */
using UnityEngine;

public class EDragDropItem : UIDragDropItem
{
	public		int			StickerIndex;

	protected override void OnPress( bool isPressed )
	{
		base.OnPress( isPressed );
		CSingletonMono<CChildStickerUI>.Instance.UpdateItemDrag( isPressed );

		// resize
		if( !Table.Sticker.ContainsKey( StickerIndex ) )
			return;
		if( !Table.Sticker[StickerIndex].resize )
			return;
		if( UICamera.currentTouch == null )
			return;		
		if( !UICamera.currentTouch.last.name.Contains( base.name ) )
			return;

		UISprite sticker	= UICamera.currentTouch.last.GetComponent<UISprite>();
		if( sticker == null )
			return;

		if( !sticker.gameObject.name.Contains( "(Clone)" ) )
			return;		
		sticker.SetDimensions( Table.Sticker[StickerIndex].display_x, Table.Sticker[StickerIndex].display_y );

		BoxCollider collider = UICamera.currentTouch.last.GetComponent<BoxCollider>();
		if( collider != null )
			collider.size		= new Vector2( Table.Sticker[StickerIndex].display_x, Table.Sticker[StickerIndex].display_y );
	}

	protected override void OnDragDropRelease( GameObject surface )
	{
		base.OnDragDropRelease( surface );
		// Cleared after a drop, so this object no longer clones itself on later drags.
		cloneOnDrag		= false;

		CSingletonMono<CChildStickerUI>.Instance.UpdateItemDrop();
	}

	protected override void OnDropEndPos( int _instanceid, Vector3 pos )
	{
		base.OnDropEndPos( _instanceid, pos );

		// The sticker index is passed as both of the first two arguments.
		CSingletonMono<CChildStickerUI>.Instance.EndDropSticker( StickerIndex, StickerIndex, pos );
	}

	void OnTriggerEnter( Collider other ) 
	{
		if( other == null )
			return;
		
		if( other.name != "trash_group" )
			return;

		CSingletonMono<CChildStickerUI>.Instance.RemoveSticker( StickerIndex );
	}
}

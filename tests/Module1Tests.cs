/*
 * Calls Module1's pointer-level helpers on stack or pinned memory and checks them only by raw
 * addresses or by the first 8 bytes of a struct. The two tests that change static fields save the
 * old value and put it back in a finally block, so a failed assertion cannot leave the change
 * behind for later tests.
 */
using System;
using Xunit;

namespace Tests
{
    // Module1's managed helpers that run without the native host; the rest call into the host.
    public unsafe class Module1Tests
    {
        [Fact]
        public void CopyPixelBufferCopiesWidthTimesHeightTimesChannelsBytes()
        {
            byte[] source = new byte[30];
            for (int i = 0; i < source.Length; i++)
            {
                source[i] = (byte)(i + 1);
            }
            fixed (byte* buff = source)
            {
                // 2 × 3 × 4 = 24 bytes are copied out of the 30, so the bytes holding 25 to 30
                // must be left behind; the copy works with null as the first argument.
                byte[] copy = Module1.CopyPixelBuffer(null, buff, 2, 3, 4);
                Assert.Equal(24, copy.Length);
                Assert.Equal(new ArraySegment<byte>(source, 0, 24), copy);
                Assert.Empty(Module1.CopyPixelBuffer(null, buff, 0, 3, 4));
            }
        }

        [Fact]
        public void HandleTextIsStoredInAGcHandleAndFreeClearsTheSlot()
        {
            abs slot;
            // AllocHandle fills the caller's slot in place and returns that same pointer, after
            // which the slot's first 8 bytes are non-zero.
            Assert.True(Module1.AllocHandle(&slot) == &slot);
            Assert.NotEqual(0L, *(long*)&slot);
            Assert.Null(Module1.GetHandleText(&slot));
            Assert.True(Module1.SetHandleText(&slot, "phase one") == &slot);
            Assert.Equal("phase one", Module1.GetHandleText(&slot));
            Module1.SetHandleText(&slot, "phase two");
            Assert.Equal("phase two", Module1.GetHandleText(&slot));
            Module1.FreeHandle(&slot);
            // FreeHandle zeroes the slot's first 8 bytes, which is how the release can be seen
            // from outside.
            Assert.Equal(0L, *(long*)&slot);
        }

        [Fact]
        public void ListIteratorsStepOnePointerAndCompareByAddress()
        {
            long* nodes = stackalloc long[3];
            TableList.iterator it, end;
            Module1.SetIterator(&it, (TableList.Node*)nodes);
            Module1.SetIterator(&end, (TableList.Node*)(nodes + 2));
            Assert.True(Module1.Current(&it) == (MsoTableData**)nodes);
            Assert.True(Module1.NotEqual(&it, &end));
            // Increment returns the iterator it moved, so calls chain; two steps of 8 bytes go
            // from nodes to nodes + 2, where end points.
            Module1.Increment(Module1.Increment(&it));
            Assert.False(Module1.NotEqual(&it, &end));
            Assert.True(Module1.Current(&it) == (MsoTableData**)(nodes + 2));

            TableList.const_iterator cit;
            Module1.FromIterator(&cit, &end);
            Assert.True(Module1.IsEqual(&end, &cit));
            // Moving the copy leaves end where it was, and one step past end lands on nodes + 3,
            // an address that is compared but never read.
            Module1.Increment(&cit);
            Assert.False(Module1.IsEqual(&end, &cit));
            Assert.True(Module1.Current(&cit) == (MsoTableData**)(nodes + 3));
        }

        [Fact]
        public void MapIteratorsReadKeyAt24AndValueAt32AndEndIsHeaderPlus8()
        {
            // In a 40-byte node, Key returns the address at byte offset 24 (node + 3) and Value
            // the one at offset 32 (node + 4), for both iterator types.
            long* node = stackalloc long[5];
            NodeCursor.const_iterator it;
            Module1.SetIterator(&it, (MapNodeA*)node);
            Assert.True(Module1.Key(&it) == (MsoKey**)(node + 3));
            Assert.True(Module1.Value(&it) == (QString*)(node + 4));

            ValueMap.iterator vit;
            Module1.SetIterator(&vit, (MapNodeC*)node);
            Assert.True(Module1.Key(&vit) == (QString*)(node + 3));
            Assert.True(Module1.Value(&vit) == (QString*)(node + 4));

            NodeCursor cursor;
            *(long*)&cursor = (long)node;
            NodeCursor.const_iterator end;
            Assert.True(Module1.End(&cursor, &end) == &end);
            Assert.Equal((long)node + 8, *(long*)&end);
        }

        [Fact]
        public void MinAndMaxPickByValueAndReturnTheLeftOnTies()
        {
            ulong one = 1, two = 2, otherTwo = 2;
            Assert.True(Module1.MaxOf(&one, &two) == &two);
            Assert.True(Module1.MinOf(&two, &one) == &one);
            // With equal values at distinct addresses, both MaxOf and MinOf return the left
            // pointer, which only a pointer comparison can show.
            Assert.True(Module1.MaxOf(&two, &otherTwo) == &two);
            Assert.True(Module1.MinOf(&two, &otherTwo) == &two);
            int a = 5, b = 5;
            Assert.True(Module1.MaxOf(&a, &b) == &a);
            Assert.Equal(20uL, Module1.ByteCountWide(10));
            Assert.True(Module1.AllocateAligned(0) == null);
        }

        [Fact]
        public void ReleaseBufferHandsOverOwnershipAndGetBufferDoesNot()
        {
            sbyte* data = stackalloc sbyte[4];
            msclr.interop.details.mt owner;
            *(long*)&owner = (long)data;
            Assert.True(Module1.GetBuffer(&owner) == data);
            Assert.Equal((long)data, *(long*)&owner);
            // ReleaseBuffer returns the same address but zeroes the owner's field, so the caller
            // now holds the only reference; GetBuffer above left the field in place.
            Assert.True(Module1.ReleaseBuffer(&owner) == data);
            Assert.Equal(0L, *(long*)&owner);
        }

        [Fact]
        public void ManagedCodeIsRefusedDuringProcessAttachAndDetach()
        {
            uint saved = Module1.__scrt_native_dllmain_reason;
            try
            {
                // Reasons 0 and 1 are refused and 2 is allowed; the field is static, so its old
                // value is restored below.
                Module1.__scrt_native_dllmain_reason = 0;
                Assert.False(Module1.__scrt_is_safe_for_managed_code());
                Module1.__scrt_native_dllmain_reason = 1;
                Assert.False(Module1.__scrt_is_safe_for_managed_code());
                Module1.__scrt_native_dllmain_reason = 2;
                Assert.True(Module1.__scrt_is_safe_for_managed_code());
            }
            finally
            {
                Module1.__scrt_native_dllmain_reason = saved;
            }
        }

        [Fact]
        public void GetMsoUtilReturnsTheCachedInstance()
        {
            MsoUtil* saved = Module1.ayl;
            MsoUtil util;
            try
            {
                // The static is pointed at a stack local, so it must be restored before the method
                // returns or it would keep an address that is no longer valid.
                Module1.ayl = &util;
                Assert.True(Module1.GetMsoUtil() == &util);
            }
            finally
            {
                Module1.ayl = saved;
            }
        }
    }
}
